/*
 * Stand-in for Mono.Android (not served by any registry here): the device's storage.
 */
using System.IO;

namespace Android.OS
{
    /// <summary>
    /// Where the device keeps its files: its shared storage is a folder of this machine.
    /// </summary>
    public static class Environment
    {
        #region Properties

        /// <summary>
        /// Stand-in only: the folder of this machine that is the phone's shared storage.
        /// </summary>
        public static string ExternalStoragePath { get; set; } = Path.Combine(Path.GetTempPath(), "AndroidStandIn", "sdcard");

        /// <summary>
        /// The root of the shared (external) storage, created on first use.
        /// </summary>
        public static Java.IO.File ExternalStorageDirectory =>
            new Java.IO.File(Directory.CreateDirectory(ExternalStoragePath).FullName);

        #endregion
    }
}
