/*
 * Ring buffer from DynamicDataDisplay sized for 300 loop-time points used in charting.
 */
using Microsoft.Research.DynamicDataDisplay.Common;

namespace IxsaTor.Charts
{
  public class LoopTimePointCollection : RingArray<LoopTimePoint>
  {
    private const int TOTAL_POINTS = 300;

    public LoopTimePointCollection() : base(TOTAL_POINTS)
    {
    }
  }
}
