/*
 * Names each of the 32 joystick buttons by the one bit it sets in a button mask, so several
 * buttons can be combined with | and tested together.
 */
using System;

namespace IxsaTor.Joystick
{
    /// <summary>
    /// One bit of dwButton per button.
    /// </summary>
    [Flags]
    public enum JoystickButtons : uint
    {
        /// <summary>
        /// ButtonN is 1 shifted left by N-1, so Button1 is the lowest bit.
        /// </summary>
        Button1 = 0x1,
        Button2 = 0x2,
        Button3 = 0x4,
        Button4 = 0x8,
        Button5 = 0x10,
        Button6 = 0x20,
        Button7 = 0x40,
        Button8 = 0x80,
        Button9 = 0x100,
        Button10 = 0x200,
        Button11 = 0x400,
        Button12 = 0x800,
        Button13 = 0x1000,
        Button14 = 0x2000,
        Button15 = 0x4000,
        Button16 = 0x8000,
        Button17 = 0x10000,
        Button18 = 0x20000,
        Button19 = 0x40000,
        Button20 = 0x80000,
        Button21 = 0x100000,
        Button22 = 0x200000,
        Button23 = 0x400000,
        Button24 = 0x800000,
        Button25 = 0x1000000,
        Button26 = 0x2000000,
        Button27 = 0x4000000,
        Button28 = 0x8000000,
        Button29 = 0x10000000,
        Button30 = 0x20000000,
        Button31 = 0x40000000,
        /// <summary>
        /// Button32 is the top bit of a 32-bit value, and 0x80000000 does not fit in a signed int,
        /// so the enum is based on uint.
        /// </summary>
        Button32 = 0x80000000
    }
}
