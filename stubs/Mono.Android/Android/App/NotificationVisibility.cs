/*
 * Stand-in for Mono.Android (not served by any registry here): what a notification shows on the lock screen.
 */
namespace Android.App
{
    /// <summary>
    /// What the notifications of a channel show on the lock screen.
    /// </summary>
    public enum NotificationVisibility
    {
        Public = 1,
    }
}
