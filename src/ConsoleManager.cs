using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IxsaTor
{
    /// <summary>
    /// A WPF program has no console; this opens one for the process to show the log.
    /// </summary>
    static class ConsoleManager
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AllocConsole();

        /// <summary>
        /// Console output written before this went nowhere, so it is pointed at the new console.
        /// </summary>
        public static void Show()
        {
            AllocConsole();
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
    }
}
