/*
 * Ring buffer from DynamicDataDisplay sized for 300 angle points used in charting.
 */
using Microsoft.Research.DynamicDataDisplay.Common;

namespace IxsaTor.Charts
{
  public class AnglePointCollection : RingArray<AnglePoint>
  {
    private const int TOTAL_POINTS = 300;

    public AnglePointCollection() : base(TOTAL_POINTS)
    {
    }
  }
}
