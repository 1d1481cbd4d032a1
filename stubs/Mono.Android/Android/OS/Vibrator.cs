/*
 * Stand-in for Mono.Android (not served by any registry here): the vibration motor.
 */
using System.Collections.Generic;

namespace Android.OS
{
    /// <summary>
    /// The device's vibrator (the system service "vibrator"); it keeps the vibrations it was given.
    /// </summary>
    public class Vibrator : Java.Lang.Object
    {
        #region Fields

        private readonly List<long> vibrations = new List<long>();

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the length in ms of each vibration made so far, oldest first.
        /// </summary>
        public IReadOnlyList<long> Vibrations
        {
            get { lock (vibrations) return vibrations.ToArray(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Vibrates as <paramref name="effect"/> says.
        /// </summary>
        public void Vibrate(VibrationEffect effect) => Vibrate(effect.Milliseconds);

        /// <summary>
        /// Vibrates for <paramref name="milliseconds"/> ms.
        /// </summary>
        public void Vibrate(long milliseconds)
        {
            lock (vibrations)
                vibrations.Add(milliseconds);
        }

        #endregion
    }
}
