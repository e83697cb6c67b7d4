/*
 * Read-only snapshot of a joystick's axis count, button count and the minimum and maximum raw
 * value of each of its six axes. Joystick.GetJoystickCapabilities fills the internal fields from
 * the winmm capability record, and the public properties return them unchanged. A default instance
 * has every value at zero, so any caller that divides by a maximum must allow for that case.
 */
using System;

namespace IxsaTor.Joystick
{
    public struct JoystickCapabilities
    {
        internal UInt32 wNumAxis;//Number of joystick axes
        internal UInt32 wNumButtons;//Number of joystick buttons

        internal UInt32 wXmin;
        internal UInt32 wXmax;
        internal UInt32 wYmin;
        internal UInt32 wYmax;
        internal UInt32 wZmin;
        internal UInt32 wZmax;
        internal UInt32 wRmin;
        internal UInt32 wRmax;
        internal UInt32 wUmin;
        internal UInt32 wUmax;
        internal UInt32 wVmin;
        internal UInt32 wVmax;

        public UInt32 AxisCount { get { return this.wNumAxis; } }
        public UInt32 ButtonCount { get { return this.wNumButtons; } }

        public UInt32 MinAxisX { get { return this.wXmin; } }
        public UInt32 MaxAxisX { get { return this.wXmax; } }
        public UInt32 MinAxisY { get { return this.wYmin; } }
        public UInt32 MaxAxisY { get { return this.wYmax; } }
        public UInt32 MinAxisZ { get { return this.wZmin; } }
        public UInt32 MaxAxisZ { get { return this.wZmax; } }
        public UInt32 MinAxisR { get { return this.wRmin; } }
        public UInt32 MaxAxisR { get { return this.wRmax; } }
        public UInt32 MinAxisU { get { return this.wUmin; } }
        public UInt32 MaxAxisU { get { return this.wUmax; } }
        public UInt32 MinAxisV { get { return this.wVmin; } }
        public UInt32 MaxAxisV { get { return this.wVmax; } }

    }
}
