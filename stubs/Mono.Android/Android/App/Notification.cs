/*
 * Stand-in for Mono.Android (not served by any registry here): a notification.
 */
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.App
{
    /// <summary>
    /// A notification, as the person sees it in the status bar and the notification shade.
    /// </summary>
    public sealed class Notification : Java.Lang.Object
    {
        #region Constructors

        private Notification()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The channel the notification is posted on (null before Android 8).
        /// </summary>
        public string ChannelId { get; private set; }

        /// <summary>
        /// Stand-in only: the drawable resource of the small icon (0 for none).
        /// </summary>
        public int SmallIcon { get; private set; }

        /// <summary>
        /// Stand-in only: the large icon.
        /// </summary>
        public Icon LargeIcon { get; private set; }

        /// <summary>
        /// Stand-in only: the title.
        /// </summary>
        public string ContentTitle { get; private set; }

        /// <summary>
        /// Stand-in only: the text.
        /// </summary>
        public string ContentText { get; private set; }

        /// <summary>
        /// What a tap on the notification starts.
        /// </summary>
        public PendingIntent ContentIntent { get; private set; }

        /// <summary>
        /// Stand-in only: whether a tap removes the notification.
        /// </summary>
        public bool AutoCancel { get; private set; }

        #endregion

        #region Nested types

        /// <summary>
        /// Builds a notification.
        /// </summary>
        public sealed class Builder : Java.Lang.Object
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context)
            {
            }

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetSmallIcon(int icon) => Set(() => notification.SmallIcon = icon);

            public Builder SetLargeIcon(Icon icon) => Set(() => notification.LargeIcon = icon);

            public Builder SetContentTitle(string title) => Set(() => notification.ContentTitle = title);

            public Builder SetContentText(string text) => Set(() => notification.ContentText = text);

            public Builder SetContentIntent(PendingIntent intent) => Set(() => notification.ContentIntent = intent);

            public Builder SetAutoCancel(bool autoCancel) => Set(() => notification.AutoCancel = autoCancel);

            public Notification Build() => notification;

            private Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }

        #endregion
    }
}
