// Stand-in for the DynamicDataDisplay chart library: only what IxsaTor uses.
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Research.DynamicDataDisplay.Common
{
  /// <summary>
  /// Holds at most capacity items; once full, Add drops the oldest. Enumerates oldest first.
  /// </summary>
  public class RingArray<T> : IEnumerable<T>
  {
    private readonly T[] items;
    private int start;
    private int count;

    public RingArray(int capacity)
    {
      this.items = new T[capacity];
    }

    public void Add(T item)
    {
      this.items[(this.start + this.count) % this.items.Length] = item;
      if (this.count < this.items.Length)
        this.count++;
      else
        this.start = (this.start + 1) % this.items.Length;
    }

    public IEnumerator<T> GetEnumerator()
    {
      for (int i = 0; i < this.count; i++)
        yield return this.items[(this.start + i) % this.items.Length];
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }
  }
}
