using System;
using System.Runtime.InteropServices;
using System.Security;

namespace IxsaTor.Joystick
{

    /// <summary>
    /// Thin wrapper over the winmm joystick API; each call queries the driver directly, so state is
    /// a fresh snapshot and nothing is cached between calls.
    /// </summary>
    public static class Joystick
    {
        /// <summary>
        /// Error codes are the winmm base plus an offset; the return values below are compared
        /// against these, so the sums must match the platform headers.
        /// </summary>
        const UInt32 JOYERR_BASE = 160;
        const UInt32 MMSYSERR_BASE = 0;
        const UInt32 ERR_NOERROR = 0;
        const UInt32 ERR_BADDEVICEID = (MMSYSERR_BASE + 2);
        const UInt32 ERR_PARMS = (JOYERR_BASE + 5);
        const UInt32 ERR_NOCANDO = (JOYERR_BASE + 6);
        const UInt32 ERR_UNPLUGGED = (JOYERR_BASE + 7);
        const UInt32 ERR_NODRIVER = (MMSYSERR_BASE + 6);
        const UInt32 ERR_INVALPARAM = (MMSYSERR_BASE + 11);
        /// <summary>
        /// Requests every field of JOYINFOEX; GetState reads all axes, buttons and POV, so
        /// narrowing this would leave fields at zero.
        /// </summary>
        const UInt32 JOY_RETURNALL = 0x000000FF;

        /// <summary>
        /// Field order and widths must match the native layout exactly, because the struct is
        /// marshalled by position.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        class JOYINFOEX
        {
            public UInt32 dwSize; // size of structure 
            public UInt32 dwFlags; // flags to indicate what to return 
            public UInt32 dwXpos; // x position 
            public UInt32 dwYpos; // y position 
            public UInt32 dwZpos; // z position 
            public UInt32 dwRpos; // rudder/4th axis position 
            public UInt32 dwUpos; // 5th axis position 
            public UInt32 dwVpos; // 6th axis position 
            public UInt32 dwButton; // button states 
            public UInt32 dwButtonNumber; // current button number pressed 
            public UInt32 dwPOV; // point of view state 
            public UInt32 dwReserved1; // reserved for communication between winmm & driver 
            public UInt32 dwReserved2; // reserved for future expansion 
        }

        /// <summary>
        /// Unicode charset is required so the fixed-size strings marshal as wide characters for the
        /// W entry point; changing it shifts every later field.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        class JOYCAPSW
        {
            public UInt16 wMid; // manufacturer ID
            public UInt16 wPid; // product ID
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String szPname; // product name (NULL terminated string)
            public UInt32 wXmin; // minimum x position value
            public UInt32 wXmax; // maximum x position value
            public UInt32 wYmin; // minimum y position value
            public UInt32 wYmax; // maximum y position value
            public UInt32 wZmin; // minimum z position value
            public UInt32 wZmax; // maximum z position value
            public UInt32 wNumButtons; // number of buttons
            public UInt32 wPeriodMin; // minimum message period when captured
            public UInt32 wPeriodMax; // maximum message period when captured
            public UInt32 wRmin; // minimum r position value
            public UInt32 wRmax; // maximum r position value
            public UInt32 wUmin; // minimum u (5th axis) position value
            public UInt32 wUmax; // maximum u (5th axis) position value
            public UInt32 wVmin; // minimum v (6th axis) position value
            public UInt32 wVmax; // maximum v (6th axis) position value
            public UInt32 wCaps; // joystick capabilites
            public UInt32 wMaxAxes; // maximum number of axes supported
            public UInt32 wNumAxes; // number of axes in use
            public UInt32 wMaxButtons; // maximum number of buttons supported
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public String szRegKey; // registry key
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public String szOEMVxD; // OEM VxD in use
        }

        [DllImport("winmm.dll", EntryPoint = "joyGetPosEx", SetLastError = true,   CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        static extern UInt32 joyGetPosEx(UInt32 uJoyID, [In, Out] JOYINFOEX pji);

        [DllImport("winmm.dll", EntryPoint = "joyGetDevCapsW", SetLastError = true, CharSet = CharSet.Ansi, ExactSpelling = false, CallingConvention = CallingConvention.StdCall)]
        [SuppressUnmanagedCodeSecurity]
        static extern UInt32 joyGetDevCapsW(UInt32 id, [In, Out] JOYCAPSW lpCaps, UInt32 uSize);

        /// <summary>
        /// Throws only for a missing driver or a bad parameter; any other error code falls through
        /// and returns whatever the unfilled struct holds, which is zeros.
        /// </summary>
        public static JoystickCapabilities GetJoystickCapabilities(JoystickIndex joystickIndex)
        {
            JoystickCapabilities jc = new JoystickCapabilities();

            JOYCAPSW jcw = new JOYCAPSW();
            // The native call needs the managed size of the marshalled struct to decide how much
            // to write.
            UInt32 jcwSize = (UInt32)Marshal.SizeOf(jcw);
            UInt32 result = joyGetDevCapsW((UInt32)joystickIndex, jcw, jcwSize);
            if (result == ERR_NODRIVER)
                throw new Exception("MMSYSERR_NODRIVER"); //The joystick driver is not present. 
            else if (result == ERR_INVALPARAM)
                throw new Exception("MMSYSERR_INVALPARAM"); //An invalid parameter was passed. 

            jc.wNumAxis = jcw.wNumAxes;
            jc.wNumButtons = jcw.wNumButtons;
            jc.wRmax = jcw.wRmax;
            jc.wRmin = jcw.wRmin;
            jc.wUmax = jcw.wUmax;
            jc.wUmin = jcw.wUmin;
            jc.wVmax = jcw.wVmax;
            jc.wVmin = jcw.wVmin;
            jc.wXmax = jcw.wXmax;
            jc.wXmin = jcw.wXmin;
            jc.wYmax = jcw.wYmax;
            jc.wYmin = jcw.wYmin;
            jc.wZmax = jcw.wZmax;
            jc.wZmin = jcw.wZmin;

            return jc;
        }

        /// <summary>
        /// A missing or unplugged stick is not an exception: it yields a state with isConnected
        /// false and whatever positions the struct held.
        /// </summary>
        public static JoystickState GetState(JoystickIndex joystickIndex)
        {
            JoystickState js = new JoystickState();

            JOYINFOEX jix = new JOYINFOEX();
            // dwSize must be set before the call; winmm uses it to check the struct version.
            jix.dwSize = (UInt32)Marshal.SizeOf(jix);
            jix.dwFlags = JOY_RETURNALL;
            UInt32 result = joyGetPosEx((UInt32)joystickIndex, jix);
            if (result == ERR_BADDEVICEID)
                throw new Exception("MMSYSERR_BADDEVICEID"); //The ID specified by the constant referenced by uJoyID is out of range. 
            else if (result == ERR_NODRIVER)
                throw new Exception("MMSYSERR_NODRIVER"); //The joystick driver is not present. 
            else if (result == ERR_INVALPARAM)
                throw new Exception("MMSYSERR_INVALPARAM"); //An invalid parameter was passed. 
            else if (result == ERR_UNPLUGGED || result == ERR_PARMS)
                js.bConnected = false; //The specified joystick is not connected to the system. 
            else //ERR_NOERROR
                js.bConnected = true;

            js.dwButton = jix.dwButton;
            js.dwButtonNumber = jix.dwButtonNumber;
            js.dwPOV = jix.dwPOV;
            js.dwRpos = jix.dwRpos;
            js.dwUpos = jix.dwUpos;
            js.dwVpos = jix.dwVpos;
            js.dwXpos = jix.dwXpos;
            js.dwYpos = jix.dwYpos;
            js.dwZpos = jix.dwZpos;

            return js;
        }
    }
}
