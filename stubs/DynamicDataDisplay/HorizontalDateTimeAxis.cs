// Stand-in for the DynamicDataDisplay chart library: only what IxsaTor uses; it draws nothing.
using System;
using System.Windows.Controls;

namespace Microsoft.Research.DynamicDataDisplay
{
  /// <summary>
  /// A time axis: dates become chart coordinates in days.
  /// </summary>
  public class HorizontalDateTimeAxis : Control
  {
    public double ConvertToDouble(DateTime dateTime)
    {
      return TimeSpan.FromTicks(dateTime.Ticks).TotalDays;
    }
  }
}
