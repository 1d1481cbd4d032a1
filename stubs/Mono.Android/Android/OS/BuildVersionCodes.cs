/*
 * Stand-in for Mono.Android (not served by any registry here): Android API levels.
 */
namespace Android.OS
{
    /// <summary>
    /// Android API levels.
    /// </summary>
    public enum BuildVersionCodes
    {
        /// <summary>Android 7.0.</summary>
        N = 24,

        /// <summary>Android 8.0.</summary>
        O = 26,

        /// <summary>Android 10, the level of the stand-in device.</summary>
        Q = 29,
    }
}
