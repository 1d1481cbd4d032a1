/*
 * Stand-in for Mono.Android (not served by any registry here): the device configuration.
 */
namespace Android.Content.Res
{
    /// <summary>
    /// The configuration of the stand-in device: a phone-sized screen in day mode unless set otherwise.
    /// </summary>
    public class Configuration
    {
        #region Properties

        /// <summary>
        /// Smallest screen width in dp (600 or more is a tablet).
        /// </summary>
        public int SmallestScreenWidthDp { get; set; } = 360;

        /// <summary>
        /// True when the device is in night (dark) mode.
        /// </summary>
        public bool IsNightModeActive { get; set; }

        #endregion
    }
}
