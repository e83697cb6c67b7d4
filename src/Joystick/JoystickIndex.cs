namespace IxsaTor.Joystick
{
    /// <summary>
    /// The winmm joystick id.
    /// </summary>
    public enum JoystickIndex : uint
    {
        JOYSTICK1 = 0
    }
}
