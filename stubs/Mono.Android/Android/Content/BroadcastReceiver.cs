/*
 * Stand-in for Mono.Android (not served by any registry here): a receiver of broadcasts.
 */
namespace Android.Content
{
    /// <summary>
    /// Receives the broadcast intents it was registered for, on the UI thread.
    /// </summary>
    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        /// <summary>
        /// Called with each broadcast intent that the receiver's filter matches.
        /// </summary>
        public abstract void OnReceive(Context context, Intent intent);
    }
}
