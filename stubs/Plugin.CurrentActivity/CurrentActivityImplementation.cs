/*
 * Stand-in for Plugin.CurrentActivity (not served by any registry here): the Android tracker.
 */
using Android.App;

namespace Plugin.CurrentActivity
{
    /// <summary>
    /// Keeps the activity in front.
    /// </summary>
    public class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }
    }
}
