using System;

namespace IxsaTor.Charts
{
  /// <summary>
  /// One loop time sample for the chart.
  /// </summary>
  public class LoopTimePoint
  {
    public float LoopTime;
    public DateTime Date;

    public LoopTimePoint(float loopTime, DateTime date)
    {
      this.LoopTime = loopTime;
      this.Date = date;
    }
  }
}
