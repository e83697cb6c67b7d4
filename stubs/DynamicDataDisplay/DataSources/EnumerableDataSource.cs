// Stand-in for the DynamicDataDisplay chart library: only what IxsaTor uses.
using System;
using System.Collections.Generic;

namespace Microsoft.Research.DynamicDataDisplay.DataSources
{
  /// <summary>
  /// A series over a collection: each item's X and Y come from the two mappings.
  /// </summary>
  public class EnumerableDataSource<T>
  {
    private IEnumerable<T> data;
    private Func<T, double> xMapping;
    private Func<T, double> yMapping;

    public EnumerableDataSource(IEnumerable<T> data)
    {
      this.data = data;
    }

    public void SetXMapping(Func<T, double> mapping)
    {
      this.xMapping = mapping;
    }

    public void SetYMapping(Func<T, double> mapping)
    {
      this.yMapping = mapping;
    }
  }
}
