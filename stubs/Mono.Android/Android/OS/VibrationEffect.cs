/*
 * Stand-in for Mono.Android (not served by any registry here): a vibration pattern.
 */
namespace Android.OS
{
    /// <summary>
    /// A vibration: here only a single one of a given length.
    /// </summary>
    public class VibrationEffect : Java.Lang.Object
    {
        #region Constants

        /// <summary>
        /// The device's default strength.
        /// </summary>
        public const int DefaultAmplitude = -1;

        #endregion

        #region Constructors

        private VibrationEffect(long milliseconds)
        {
            Milliseconds = milliseconds;
        }

        #endregion

        #region Properties

        internal long Milliseconds { get; }

        #endregion

        #region Methods

        /// <summary>
        /// One vibration of <paramref name="milliseconds"/> ms at <paramref name="amplitude"/> (1-255, or the default).
        /// </summary>
        public static VibrationEffect CreateOneShot(long milliseconds, int amplitude) => new VibrationEffect(milliseconds);

        #endregion
    }
}
