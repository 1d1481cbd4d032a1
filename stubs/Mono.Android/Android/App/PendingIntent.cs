/*
 * Stand-in for Mono.Android (not served by any registry here): an intent to start later.
 */
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// An intent handed to the system (a notification) to start an activity later on the app's behalf.
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        #region Fields

        private readonly Context context;

        #endregion

        #region Constructors

        private PendingIntent(Context context, int requestCode, Intent intent)
        {
            this.context = context;
            RequestCode = requestCode;
            Intent = intent;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the code the pending intent was made with.
        /// </summary>
        public int RequestCode { get; }

        /// <summary>
        /// Stand-in only: the intent it starts.
        /// </summary>
        public Intent Intent { get; }

        #endregion

        #region Methods

        /// <summary>
        /// A pending intent that starts the activity of <paramref name="intent"/>.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent(context, requestCode, intent);

        /// <summary>
        /// Starts the activity now, as the system does when the person taps the notification.
        /// </summary>
        public void Send() => context.StartActivity(Intent);

        #endregion
    }
}
