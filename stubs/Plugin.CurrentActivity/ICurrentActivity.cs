/*
 * Stand-in for Plugin.CurrentActivity (not served by any registry here): the current-activity tracker.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    /// <summary>
    /// Knows which activity is in front.
    /// </summary>
    public interface ICurrentActivity
    {
        /// <summary>
        /// The activity in front (set by the app, or by the activity callbacks).
        /// </summary>
        Activity Activity { get; set; }

        /// <summary>
        /// The application's context.
        /// </summary>
        Context AppContext { get; }

        /// <summary>
        /// Starts following the app's activities, <paramref name="activity"/> being in front.
        /// </summary>
        void Init(Activity activity, Bundle bundle);
    }
}
