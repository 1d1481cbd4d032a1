/*
 * Stand-in for Mono.Android (not served by any registry here): the app's process.
 */
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// The processes of the device; the stand-in's app runs in this machine's process.
    /// </summary>
    public static class Process
    {
        #region Fields

        private static readonly ManualResetEvent killed = new ManualResetEvent(false);

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: set once the app has killed its own process. The stand-in cannot stop
        /// the app's threads: whoever runs the app (a host program) ends the process on it.
        /// </summary>
        public static WaitHandle Killed => killed;

        #endregion

        #region Methods

        /// <summary>
        /// The id of the app's process.
        /// </summary>
        public static int MyPid() => System.Diagnostics.Process.GetCurrentProcess().Id;

        /// <summary>
        /// Kills the process <paramref name="pid"/>: the app's own (the only one it may kill).
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
                killed.Set();
        }

        #endregion
    }
}
