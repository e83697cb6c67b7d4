using System;
using System.Runtime.InteropServices;
using System.Text;
using Xunit;

namespace IxsaTor.Tests
{
  /// <summary>
  /// Plays the flight controller at the far end of the serial line: the master side of a
  /// pseudo-terminal pair, whose other side (PortName) the program opens as its serial port.
  /// </summary>
  internal sealed class FlightController : IDisposable
  {
    [StructLayout(LayoutKind.Sequential)]
    private struct PollFd
    {
      public int fd;
      public short events;
      public short revents;
    }

    [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
    [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
    [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
    [DllImport("libc", SetLastError = true)] private static extern int ptsname_r(int fd, byte[] name, nint length);
    [DllImport("libc", SetLastError = true)] private static extern nint read(int fd, byte[] buffer, nint count);
    [DllImport("libc", SetLastError = true)] private static extern nint write(int fd, byte[] buffer, nint count);
    [DllImport("libc", SetLastError = true)] private static extern int poll([In, Out] PollFd[] fds, nuint count, int timeout);
    [DllImport("libc")] private static extern int close(int fd);

    private const int O_RDWR = 2, O_NOCTTY = 0x100;
    private const short POLLIN = 1;
    private static readonly TimeSpan Deadline = TimeSpan.FromSeconds(10);

    private readonly int master;
    private string received = "";

    public string PortName { get; private set; }

    public FlightController()
    {
      this.master = posix_openpt(O_RDWR | O_NOCTTY);
      byte[] name = new byte[128];
      if (this.master < 0 || grantpt(this.master) != 0 || unlockpt(this.master) != 0 || ptsname_r(this.master, name, name.Length) != 0)
        throw new InvalidOperationException("no pseudo-terminal: " + Marshal.GetLastPInvokeError());
      this.PortName = Encoding.ASCII.GetString(name).TrimEnd('\0');
    }

    public void Send(string text)
    {
      byte[] bytes = Encoding.ASCII.GetBytes(text);
      Assert.Equal(bytes.Length, (int)write(this.master, bytes, bytes.Length));
    }

    /// <summary>
    /// Reads until the text received holds the frame, then drops everything up to its end.
    /// </summary>
    public void Expect(string frame)
    {
      DateTime end = DateTime.Now + Deadline;
      int at;
      while ((at = this.received.IndexOf(frame, StringComparison.Ordinal)) < 0)
        Assert.True(this.ReadSome(end) > 0, "expected " + frame + ", received " + this.received);
      this.received = this.received.Substring(at + frame.Length);
    }

    /// <summary>
    /// True once the program has closed its side: reading then fails.
    /// </summary>
    public bool IsHungUp()
    {
      nint count;
      while ((count = this.ReadSome(DateTime.Now + Deadline)) > 0)
      {
      }
      return count < 0;
    }

    /// <summary>
    /// Appends what arrives before the deadline; 0 when nothing came, below 0 when the line is
    /// closed at the other side.
    /// </summary>
    private nint ReadSome(DateTime end)
    {
      PollFd[] fds = { new PollFd() { fd = this.master, events = POLLIN } };
      int wait = (int)Math.Max(0, (end - DateTime.Now).TotalMilliseconds);
      if (poll(fds, 1, wait) <= 0)
        return 0;
      byte[] buffer = new byte[4096];
      nint count = read(this.master, buffer, buffer.Length);
      if (count > 0)
        this.received += Encoding.ASCII.GetString(buffer, 0, (int)count);
      return count > 0 ? count : -1;
    }

    public void Dispose()
    {
      close(this.master);
    }
  }
}
