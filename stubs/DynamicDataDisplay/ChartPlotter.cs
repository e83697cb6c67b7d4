// Stand-in for the DynamicDataDisplay chart library: only what IxsaTor uses; it draws nothing.
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://research.microsoft.com/DynamicDataDisplay/1.0", "Microsoft.Research.DynamicDataDisplay")]

namespace Microsoft.Research.DynamicDataDisplay
{
  /// <summary>
  /// The chart control; its horizontal axis is set in XAML.
  /// </summary>
  public class ChartPlotter : Control
  {
    public Control HorizontalAxis { get; set; }
  }
}
