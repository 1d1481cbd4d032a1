/*
 * Stand-in for Mono.Android (not served by any registry here): facts about the device's build.
 */
namespace Android.OS
{
    /// <summary>
    /// The build of the stand-in device.
    /// </summary>
    public static class Build
    {
        /// <summary>
        /// The Android version of the device.
        /// </summary>
        public static class VERSION
        {
            /// <summary>
            /// The API level the device runs: Android 10.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
        }
    }
}
