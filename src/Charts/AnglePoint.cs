using System;
using IxsaTor.Quadrocopter;

namespace IxsaTor.Charts
{
  /// <summary>
  /// One attitude sample for the chart.
  /// </summary>
  public class AnglePoint
  {
    public Angle Angle;
    public DateTime Date;

    public AnglePoint(Angle angle, DateTime date)
    {
      this.Angle = angle;
      this.Date = date;
    }
  }
}
