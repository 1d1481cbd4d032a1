/*
 * Stand-in for Plugin.CurrentActivity (not served by any registry here): the Android tracker.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace Plugin.CurrentActivity
{
    /// <summary>
    /// Keeps the activity in front: the one set, then each that the application says came in front.
    /// </summary>
    public class CurrentActivityImplementation : ICurrentActivity, Application.IActivityLifecycleCallbacks
    {
        private bool following;

        public Activity Activity { get; set; }

        public Context AppContext => Application.Context;

        public void Init(Activity activity, Bundle bundle)
        {
            Activity = activity;
            if (following)
                return;
            following = true;
            ((Application)Application.Context).RegisterActivityLifecycleCallbacks(this);
        }

        void Application.IActivityLifecycleCallbacks.OnActivityCreated(Activity activity, Bundle savedInstanceState) => Activity = activity;

        void Application.IActivityLifecycleCallbacks.OnActivityResumed(Activity activity) => Activity = activity;

        void Application.IActivityLifecycleCallbacks.OnActivityDestroyed(Activity activity)
        {
            if (Activity == activity)
                Activity = null;
        }
    }
}
