/*
 * Checks Joystick.GetState against the state file that WorkingFolder names in JOYSTICK_STATE: six
 * axes, a button mask and a hat position. Without that file the stick reads as unplugged.
 */
using System.IO;
using IxsaTor.Joystick;
using Xunit;
using Joy = IxsaTor.Joystick.Joystick;

namespace IxsaTor.Tests
{
  public class JoystickTests : WorkingFolder
  {
    [Fact]
    public void GetState_reads_the_stick_and_its_buttons_and_hat()
    {
      // X Y Z R U V, buttons 1 and 3 down, hat to the right.
      File.WriteAllText(this.JoystickState, "100 200 300 400 0 0 5 9000");

      JoystickState state = Joy.GetState(JoystickIndex.JOYSTICK1);

      Assert.True(state.isConnected);
      Assert.Equal(new uint[] { 100, 200, 300, 400 }, new[] { state.PositionAxisX, state.PositionAxisY, state.PositionAxisZ, state.PositionAxisR });
      // Mask 5 is binary 101, so buttons 1 and 3 are down; isButtonDown needs every given button
      // down, so 1|2 fails on button 2.
      Assert.True(state.isButtonDown(JoystickButtons.Button1 | JoystickButtons.Button3));
      Assert.False(state.isButtonDown(JoystickButtons.Button1 | JoystickButtons.Button2));
      // isButtonUp likewise needs every given button up, so 2|3 fails on button 3.
      Assert.True(state.isButtonUp(JoystickButtons.Button2 | JoystickButtons.Button4));
      Assert.False(state.isButtonUp(JoystickButtons.Button2 | JoystickButtons.Button3));
      // 9000 is PovRight, so the hat is not forward and, not being 0xFFFF, not centered.
      Assert.True(state.isPovDown(JoystickPOV.PovRight));
      Assert.False(state.isPovDown(JoystickPOV.PovForward));
      Assert.True(state.isPovUp(JoystickPOV.PovForward));
      Assert.False(state.isPovCentered());
    }

    [Fact]
    public void GetState_of_an_unplugged_stick_is_not_connected()
    {
      // This test writes no state file.
      Assert.False(Joy.GetState(JoystickIndex.JOYSTICK1).isConnected);
    }
  }
}
