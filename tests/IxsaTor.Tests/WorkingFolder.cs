using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxsaTor.Tests
{
  /// <summary>
  /// The program's configs are static and live in the working directory, so each test runs alone
  /// in a new folder of its own.
  /// </summary>
  public abstract class WorkingFolder : IDisposable
  {
    private readonly string previous = Directory.GetCurrentDirectory();
    protected readonly string Folder = Directory.CreateTempSubdirectory("ixsator").FullName;

    protected WorkingFolder()
    {
      Directory.SetCurrentDirectory(this.Folder);
    }

    public virtual void Dispose()
    {
      Directory.SetCurrentDirectory(this.previous);
      Directory.Delete(this.Folder, true);
    }
  }
}
