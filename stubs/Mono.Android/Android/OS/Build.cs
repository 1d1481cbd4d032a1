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
        /// The name of the product.
        /// </summary>
        public static string Product => "standin";

        /// <summary>
        /// The name the person knows the device by.
        /// </summary>
        public static string Model => "Android stand-in";

        /// <summary>
        /// The label of the build.
        /// </summary>
        public static string Id => "STANDIN";

        /// <summary>
        /// The Android version of the device.
        /// </summary>
        public static class VERSION
        {
            /// <summary>
            /// The API level the device runs: Android 10.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;

            /// <summary>
            /// The Android version the person sees.
            /// </summary>
            public static string Release => "10";
        }
    }
}
