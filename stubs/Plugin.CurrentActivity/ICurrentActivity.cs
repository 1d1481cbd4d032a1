/*
 * Stand-in for Plugin.CurrentActivity (not served by any registry here): the current-activity tracker.
 */
using Android.App;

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
    }
}
