using System;

namespace IxsaTor.Charts
{
  /// <summary>
  /// One PID output sample for the chart: 0 yaw, 1 pitch, 2 roll.
  /// </summary>
  public class PIDPoint
  {
    public float[] PIDValues;
    public DateTime Date;

    public PIDPoint(float[] pidValues, DateTime date)
    {
      this.PIDValues = pidValues;
      this.Date = date;
    }
  }
}
