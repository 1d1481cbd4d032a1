/*
 * Notification utility that does nothing: it offers no tones, and its beep, stop and vibrate calls
 * return at once.
 */
using ObvaVex.Mobile.Services.Contracts;

namespace Rendarel.Services
{
    /// <inheritdoc cref="INotificationsUtility"/>
    public class DefaultNotificationsUtility : INotificationsUtility
    {
        #region INotificationsUtility Implementation
        public string[] GetTones()
        {
            // Callers get null rather than an empty array, so they must check before iterating.
            return null;
        }
        public void PerformBeep(string tone)
        {
        }
        public void PerformNegativeBeep()
        {

        }
        public void PerformPositiveBeep()
        {

        }
        public void StopBeep()
        {

        }
        public void Vibrate(int milliseconds)
        {

        }
        #endregion
    }
}
