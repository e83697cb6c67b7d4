/*
 * Drives Quadrocopter the way MainWindow does, against a FlightController at the far end of a
 * pseudo-terminal, and checks both directions of the text protocol. Outgoing frames are a tag,
 * ':'-separated values and ';', such as 'R:$' asking for the gains, '!' for the ESCs, '#' for
 * stick input and '$' for gains. Incoming telemetry is one tag-prefixed line per value group. Each
 * test gets fresh serial and controller configs in its own folder and a reset set of shared gains,
 * and most open the line through Connect first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using IxsaTor.Configuration.GroundControl;
using IxsaTor.Configuration.Quadrocopter;
using IxsaTor.Quadrocopter;
using Xunit;

namespace IxsaTor.Tests
{
  /// <summary>
  /// The program's side of the serial line, as MainWindow drives it, against the flight
  /// controller played at the far end of a pseudo-terminal pair.
  /// </summary>
  public class QuadrocopterTests : WorkingFolder
  {
    /// <summary>
    /// Milliseconds that a test waits for telemetry to be read.
    /// </summary>
    private const int Deadline = 10000;
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own pseudo-terminal and
    /// copter.
    /// </summary>
    private readonly FlightController flightController = new FlightController();
    private readonly Quadrocopter.Quadrocopter quadrocopter = new Quadrocopter.Quadrocopter();

    public QuadrocopterTests()
    {
      // The gains are static and shared, so they are replaced; otherwise gains read in an earlier
      // test would stay, and a check such as RollDGain != 0 could pass before anything was
      // received.
      QuadrocopterConfig.pidParameters = new PIDParameters();
      // The copter's port is the program's side of the pseudo-terminal; a test that needs another
      // port saves its own config before Enable.
      ConfigurationManager.Save(new SerialConfig() { Port = this.flightController.PortName, Baudrate = 9600, SendInterval = 200 });
      // Long enough that the joystick is not polled unless a test asks for it.
      ConfigurationManager.Save(new ControllerConfig() { intervalTime = 600000 });
    }

    private void Connect()
    {
      this.quadrocopter.Enable();
      Assert.True(this.quadrocopter.IsAvaliable);
      // On opening, the copter asks for the gains: the Request tag R followed by the PIDParameter
      // tag $.
      this.flightController.Expect("R:$");
    }

    private static string Format(double value)
    {
      // The value is cast to float first, since the expected text is a float's, which is shorter
      // than the double's; the en-US culture fixes '.' as the decimal separator whatever the
      // machine's culture.
      return ((float)value).ToString(CultureInfo.CreateSpecificCulture("en-us"));
    }

    public override void Dispose()
    {
      // Only a copter whose port opened is stopped and disabled here; the test whose port fails to
      // open does both itself.
      if (this.quadrocopter.IsAvaliable)
      {
        this.quadrocopter.controller.stopControlling();
        this.quadrocopter.Disable();
      }
      this.flightController.Dispose();
      base.Dispose();
    }

    [Fact]
    public void Enable_opens_the_port_and_asks_for_the_gains()
    {
      this.Connect();
    }

    [Theory]
    [InlineData(9600)]
    // A baud rate that the port refuses before it is created.
    [InlineData(0)]
    public void A_port_that_does_not_open_leaves_the_copter_unavailable(int baudrate)
    {
      // The path names a file that is never created, so opening fails even at 9600 baud.
      ConfigurationManager.Save(new SerialConfig() { Port = Path.Combine(this.Folder, "ttyNone"), Baudrate = baudrate, SendInterval = 200 });

      this.quadrocopter.Enable();
      Assert.False(this.quadrocopter.IsAvaliable);

      // MainWindow's Connect then disconnects.
      this.quadrocopter.controller.stopControlling();
      this.quadrocopter.Disable();
    }

    [Fact]
    public void Telemetry_lines_update_the_copter_and_the_shared_gains()
    {
      this.Connect();

      // Line tags: + yaw, pitch, roll; ) four ESC values; ? loop time; < three PID outputs; $ nine
      // gains, as P, I, D for yaw, then pitch, then roll.
      this.flightController.Send("+:1.5:-2.25:0.1\n):1:2:3:4\n?:2500\n<:0.5:0.25:-0.125\n$:1.1:1.2:1.3:2.1:2.2:2.3:3.1:3.2:3.3\n");

      // The condition waits only for the last three lines; the test takes the YPR and ESC lines,
      // sent earlier in the same write, as read by then.
      Assert.True(SpinWait.SpinUntil(() => this.quadrocopter.LoopTime == 2500 && this.quadrocopter.PIDValues[2] != 0 && QuadrocopterConfig.pidParameters.RollDGain != 0, Deadline));
      Assert.Equal(new Angle(1.5f, -2.25f, 0.1f), this.quadrocopter.YPR);
      Assert.Equal(new float[] { 1, 2, 3, 4 }, this.quadrocopter.ESC);
      Assert.Equal(new float[] { 0.5f, 0.25f, -0.125f }, this.quadrocopter.PIDValues);
      PIDParameters gains = QuadrocopterConfig.pidParameters;
      Assert.Equal(new float[] { 1.1f, 1.2f, 1.3f, 2.1f, 2.2f, 2.3f, 3.1f, 3.2f, 3.3f }, new[] { gains.YawPGain, gains.YawIGain, gains.YawDGain, gains.PitchPGain, gains.PitchIGain, gains.PitchDGain, gains.RollPGain, gains.RollIGain, gains.RollDGain });
    }

    [Fact]
    public void A_broken_line_is_dropped_and_a_good_line_after_it_is_read()
    {
      this.Connect();

      // An empty line, then an ESC line with two of its four values.
      this.flightController.Send("\n):1:2\n");

      // Lines left buffered behind a broken one are read when the next bytes arrive.
      Assert.True(SpinWait.SpinUntil(() =>
      {
        // Each try sends ?:42 again and allows 100 ms for LoopTime to change, until the deadline.
        this.flightController.Send("?:42\n");
        return SpinWait.SpinUntil(() => this.quadrocopter.LoopTime == 42, 100);
      }, Deadline));
      // ESC is still four zeros, so the short ESC line changed nothing.
      Assert.Equal(new float[4], this.quadrocopter.ESC);
    }

    [Fact]
    public void ESCs_are_switched_and_disconnecting_stops_them_and_closes_the_port()
    {
      this.Connect();

      this.quadrocopter.EnableESCs();
      // '!' is the ESCEnable tag: 1 switches the ESCs on and 0 off.
      this.flightController.Expect("!:1;");
      this.quadrocopter.DisableESCs();
      this.flightController.Expect("!:0;");

      // As MainWindow's Disconnect does.
      this.quadrocopter.controller.stopControlling();
      this.quadrocopter.Disable();
      // Disabling sends the ESC-off frame once more before closing the port; IsHungUp then sees
      // reads fail on the closed side.
      this.flightController.Expect("!:0;");
      Assert.True(this.flightController.IsHungUp());
      Assert.False(this.quadrocopter.IsAvaliable);
    }

    [Fact]
    public void The_joystick_steers_the_copter()
    {
      // A 1 s poll interval replaces the constructor's 600000 ms, so the stick is read well within
      // the 10 s Expect deadline.
      ConfigurationManager.Save(new ControllerConfig() { intervalTime = 1000 });
      this.Connect();

      // X right, Y forward, Z right, R full throttle.
      File.WriteAllText(this.JoystickState, "65535 0 65535 65535 0 0 0 65535");

      // The frame carries speed, yaw, pitch and roll in that order, the order of the Values
      // asserted below; full throttle gives 2*PI, and each other full deflection gives PI or -PI.
      this.flightController.Expect("#:" + Format(2 * Math.PI) + ":" + Format(Math.PI) + ":" + Format(-Math.PI) + ":" + Format(Math.PI) + ";");
      ControllValues values = this.quadrocopter.controller.Values;
      Assert.Equal(new[] { (float)(2 * Math.PI), (float)Math.PI, (float)-Math.PI, (float)Math.PI }, new[] { values.Speed, values.Yaw, values.Pitch, values.Roll });
    }

    [Fact]
    public void A_negative_speed_goes_out_as_zero()
    {
      this.Connect();

      // With the joystick not polled, Speed is set directly on the live Values, and the next
      // periodic '#' frame carries 0 in its place.
      this.quadrocopter.controller.Values.Speed = -1;
      this.flightController.Expect("#:0:0:0:0;");
    }

    [Fact]
    public void PID_gains_are_sent_and_asked_back()
    {
      this.Connect();

      // The nine gains go out as yaw, pitch, then roll, each followed by ':', hence the ':' before
      // ';'; the copter then asks for them back with R:$.
      this.quadrocopter.SetPID(new PIDParameters(new float[] { 1.5f, 0.25f, 2 }, new float[] { 3, 4, 5 }, new float[] { 6, 7, 8.125f }));
      this.flightController.Expect("$:1.5:0.25:2:3:4:5:6:7:8.125:;");
      this.flightController.Expect("R:$");

      // As the PID window's Save does: a changed gain resends them all.
      QuadrocopterConfig.pidParameters.SetParameters(new float[] { 1, 0, 0 }, new float[3], new float[3]);
      this.flightController.Expect("$:1:0:0:0:0:0:0:0:0:;");
      this.flightController.Expect("R:$");
    }
  }
}
