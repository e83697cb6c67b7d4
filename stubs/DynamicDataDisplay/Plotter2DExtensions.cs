// Stand-in for the DynamicDataDisplay chart library: only what IxsaTor uses; it draws nothing.
using System.Windows.Media;
using Microsoft.Research.DynamicDataDisplay.DataSources;

namespace Microsoft.Research.DynamicDataDisplay
{
  public static class Plotter2DExtensions
  {
    /// <summary>
    /// Adds a line series to the plotter; the stand-in does not draw it.
    /// </summary>
    public static void AddLineGraph<T>(this ChartPlotter plotter, EnumerableDataSource<T> source, Color color, double thickness, string description)
    {
    }
  }
}
