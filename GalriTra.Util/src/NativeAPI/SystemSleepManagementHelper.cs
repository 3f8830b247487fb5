using System;
using System.Runtime.InteropServices;

namespace GalriTra.Util.NativeAPI
{
    /// <summary>
    /// Keeps Windows from going to sleep while a live loop runs (SetThreadExecutionState).
    /// Elsewhere both calls do nothing.
    /// </summary>
    public static class SystemSleepManagementHelper
    {
        private const uint EsSystemRequired = 0x00000001;
        private const uint EsDisplayRequired = 0x00000002;
        private const uint EsContinuous = 0x80000000;

        [DllImport("kernel32.dll")]
        private static extern uint SetThreadExecutionState(uint esFlags);

        /// <summary>
        /// Restarts the system's idle timer (and the display's when keepDisplayOn), so a loop that
        /// calls this on every pass keeps the PC awake while it runs. No lasting state is set, as
        /// the loops' passes resume on other pool threads after each await and the state would
        /// stay with whichever thread set it.
        /// </summary>
        public static void PreventSleep(bool keepDisplayOn)
        {
            if (OperatingSystem.IsWindows())
            {
                SetThreadExecutionState(EsSystemRequired | (keepDisplayOn ? EsDisplayRequired : 0));
            }
        }

        /// <summary>
        /// Clears any lasting awake requirement of the calling thread; the system then sleeps
        /// after its usual idle time.
        /// </summary>
        public static void ResotreSleep()
        {
            if (OperatingSystem.IsWindows())
            {
                SetThreadExecutionState(EsContinuous);
            }
        }
    }
}
