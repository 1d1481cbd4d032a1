/*
 * Stand-in for Mono.Android (not served by any registry here): a channel of notifications.
 */
namespace Android.App
{
    /// <summary>
    /// A channel that notifications are posted on (Android 8 and later); the person sets how each
    /// channel behaves.
    /// </summary>
    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        /// <summary>
        /// The colour of the notification light, as an ARGB int.
        /// </summary>
        public int LightColor { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }
    }
}
