/*
 * Plays short notification tones and vibrations. The constructor obtains one ToneGenerator on the
 * notification stream and the system vibrator, and every call reuses them. Each tone method first
 * stops any tone still playing, so a new tone replaces it rather than overlapping. GetTones lists
 * the names that PerformBeep accepts.
 */
using Android.App;
using Android.Media;
using Android.OS;
using ObvaVex.Mobile.Services.Contracts;
using System;

namespace ObvaVex.Mobile.Utils
{
    public class NotificationsUtility : INotificationsUtility
    {
        #region Protected members

        protected ToneGenerator toneG = null;
        protected Vibrator vibrator = null;

        #endregion Protected members

        #region Constructors

        public NotificationsUtility()
        {
            // Volume 100 is the top of ToneGenerator's 0 to 100 range.
            toneG = new ToneGenerator(Stream.Notification, 100);
            vibrator = (Vibrator) Application.Context.GetSystemService("vibrator");
        }

        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Performs positive beep.
        /// </summary>
        public void PerformPositiveBeep()
        {
            StopBeep();
            toneG.StartTone(Tone.CdmaAlertCallGuard, 125);
        }

        /// <summary>
        /// Performs negative beep.
        /// </summary>
        public void PerformNegativeBeep()
        {
            StopBeep();
            toneG.StartTone(Tone.SupError, 330);
        }

        /// <summary>
        /// Performs a device type beep [use only one time at startup].
        /// </summary>
        public void PerformBeep(string tone)
        {
            // TryParse accepts a tone name as listed by GetTones. An unknown name plays nothing
            // and leaves any playing tone running.
            if (Enum.TryParse(tone, out Tone t))
            {
                StopBeep();
                toneG.StartTone(t, 125);
            }
        }

        /// <summary>
        /// Gets the available tones.
        /// </summary>
        /// <returns>The tones.</returns>
        public string[] GetTones()
        {
            return Enum.GetNames(typeof(Tone));
        }

        /// <summary>
        /// Stops the beep.
        /// </summary>
        public void StopBeep()
        {
            toneG.StopTone();
        }

        /// <summary>
        /// Performs short vibration.
        /// </summary>
        public void Vibrate(int milliseconds)
        {
            // From API 26 a one-shot VibrationEffect at default amplitude is used; older versions
            // use the duration-only overload.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                vibrator.Vibrate(VibrationEffect.CreateOneShot(milliseconds, VibrationEffect.DefaultAmplitude));
            }
            else
            {
                vibrator.Vibrate(milliseconds);
            }
        }

        #endregion Public methods
    }
}
