/*
 * Contract for feedback: beeps by tone name from GetTones, positive and negative beeps, stopping a
 * beep, and timed vibration.
 */
namespace ObvaVex.Mobile.Services.Contracts
{
    public interface INotificationsUtility
    {
        void PerformBeep(string tone);
        void StopBeep();
        string[] GetTones();
        void PerformPositiveBeep();
        void PerformNegativeBeep();
        void Vibrate(int milliseconds);
    }
}
