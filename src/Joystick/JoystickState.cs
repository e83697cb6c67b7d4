/*
 * Snapshot of one joystick poll: the connection flag, six raw axis positions, the button bit mask,
 * the pressed-button count and the POV value. Joystick.GetState fills it, and read-only properties
 * expose it. The helper methods test only this snapshot and never poll the device again.
 */
using System;

namespace IxsaTor.Joystick
{
    public struct JoystickState
    {
        internal Boolean bConnected;//Joystick is connected to the system
        internal UInt32 dwXpos;
        internal UInt32 dwYpos;
        internal UInt32 dwZpos;
        internal UInt32 dwRpos;
        internal UInt32 dwUpos;
        internal UInt32 dwVpos;
        internal UInt32 dwButton;
        internal UInt32 dwButtonNumber;
        internal UInt32 dwPOV;

        public Boolean isConnected { get { return this.bConnected; } }
        public UInt32 PositionAxisX { get { return this.dwXpos; } }
        public UInt32 PositionAxisY { get { return this.dwYpos; } }
        public UInt32 PositionAxisZ { get { return this.dwZpos; } }
        public UInt32 PositionAxisR { get { return this.dwRpos; } }
        public UInt32 PositionAxisU { get { return this.dwUpos; } }
        public UInt32 PositionAxisV { get { return this.dwVpos; } }
        public UInt32 Button { get { return this.dwButton; } }
        public UInt32 ButtonPressedCount { get { return this.dwButtonNumber; } }
        public UInt32 POV { get { return this.dwPOV; } }

        public Boolean isButtonDown(JoystickButtons joystickButton)
        {
            // A button counts as down only if every bit of the given flag is set; with a flag of
            // 0x3 and a mask of 0x1 this returns false.
            return ((UInt32)joystickButton & this.dwButton) == (UInt32)joystickButton;
        }
        public Boolean isButtonUp(JoystickButtons joystickButton)
        {
            // A button counts as up only if no bit of the flag is set, so with the same 0x3 flag
            // and 0x1 mask both this method and isButtonDown return false.
            return ((UInt32)joystickButton & this.dwButton) == 0;
        }

        public Boolean isPovDown(JoystickPOV joystickPOV)
        {
            return (UInt32)joystickPOV == this.dwPOV;
        }
        public Boolean isPovUp(JoystickPOV joystickPOV)
        {
            return (UInt32)joystickPOV != this.dwPOV;
        }
        public Boolean isPovCentered()
        {
            return (UInt32)JoystickPOV.PovCentered == this.dwPOV;
        }
    }
}
