/*
 * Stand-in for Mono.Android (not served by any registry here): how much a notification interrupts.
 */
namespace Android.App
{
    /// <summary>
    /// How much the notifications of a channel interrupt the person.
    /// </summary>
    public enum NotificationImportance
    {
        Default = 3,
    }
}
