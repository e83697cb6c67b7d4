using System;
using IxsaTor.Quadrocopter;

namespace IxsaTor.Charts
{
  /// <summary>
  /// One input sample for the chart. The values are copied, since the controller keeps changing
  /// the object it is given.
  /// </summary>
  public class InputPoint
  {
    public ControllValues ControllValues;
    public DateTime Date;

    public InputPoint(ControllValues controllValues, DateTime date)
    {
      this.ControllValues = new ControllValues()
      {
        Speed = controllValues.Speed,
        Yaw = controllValues.Yaw,
        Pitch = controllValues.Pitch,
        Roll = controllValues.Roll,
      };
      this.Date = date;
    }
  }
}
