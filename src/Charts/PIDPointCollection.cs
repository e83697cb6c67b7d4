/*
 * Ring buffer from DynamicDataDisplay sized for 300 PID points used in charting.
 */
using Microsoft.Research.DynamicDataDisplay.Common;

namespace IxsaTor.Charts
{
  public class PIDPointCollection : RingArray<PIDPoint>
  {
    private const int TOTAL_POINTS = 300;

    public PIDPointCollection() : base(TOTAL_POINTS)
    {
    }
  }
}
