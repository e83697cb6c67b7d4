using System;
using System.IO;
using System.Runtime.InteropServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace IxsaTor.Tests
{
  /// <summary>
  /// The program's configs are static and live in the working directory, so each test runs alone
  /// in a new folder of its own. The joystick driver stand-in reads the stick from JoystickState
  /// there: no file, no stick.
  /// </summary>
  public abstract class WorkingFolder : IDisposable
  {
    [DllImport("libc")] private static extern int setenv(string name, string value, int overwrite);

    private readonly string previous = Directory.GetCurrentDirectory();
    protected readonly string Folder = Directory.CreateTempSubdirectory("ixsator").FullName;
    protected readonly string JoystickState;

    protected WorkingFolder()
    {
      Directory.SetCurrentDirectory(this.Folder);
      this.JoystickState = Path.Combine(this.Folder, "joystick.state");
      setenv("JOYSTICK_STATE", this.JoystickState, 1);
    }

    public virtual void Dispose()
    {
      Directory.SetCurrentDirectory(this.previous);
      Directory.Delete(this.Folder, true);
    }
  }
}
