namespace IxsaTor.Joystick
{
    /// <summary>
    /// Hat positions as winmm reports them, in hundredths of a degree.
    /// </summary>
    public enum JoystickPOV : uint
    {
        PovForward = 0,
        PovRight = 9000,
        PovBackward = 18000,
        PovLeft = 27000,
        PovCentered = 0xFFFF
    }
}
