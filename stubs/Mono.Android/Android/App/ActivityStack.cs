/*
 * Stand-in for Mono.Android (not served by any registry here): the app's task, the stack of its activities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// The activities of the app, the one in front last. Activities are started, brought back and
    /// finished on the UI thread, as their manifest entries (<see cref="ActivityAttribute"/>) say.
    /// </summary>
    internal static class ActivityStack
    {
        #region Fields

        private static readonly List<Activity> activities = new List<Activity>();

        #endregion

        #region Properties

        /// <summary>
        /// The activity in front, or null when the app shows none.
        /// </summary>
        private static Activity Front
        {
            get { lock (activities) return activities.LastOrDefault(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the activity of the app that <paramref name="intent"/> names: a new one in front,
        /// or, for a single-top one in front or a single-task one in the task, the running one
        /// (with the activities above it finished), which gets the intent.
        /// </summary>
        public static void Start(Intent intent) => Looper.MainLooper.Enqueue(() =>
        {
            var type = intent.Component.Class.Type;
            var declared = type.GetCustomAttribute<ActivityAttribute>();
            Activity front = Front, running;
            lock (activities)
                running = activities.LastOrDefault(a => a.GetType() == type);
            if (running != null && (declared?.LaunchMode == LaunchMode.SingleTask || (declared?.LaunchMode == LaunchMode.SingleTop && running == front)))
            {
                while (Front != running)
                    Finish(Front);
                running.NewIntent(intent);
                Resumed(running);
                return;
            }
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Intent = intent;
            lock (activities)
                activities.Add(activity);
            activity.Create();
            Resumed(activity);
            if (front != null && front.GetType().GetCustomAttribute<ActivityAttribute>()?.NoHistory == true)
                front.Finish();
        });

        /// <summary>
        /// Destroys <paramref name="activity"/> and brings back the one below it.
        /// </summary>
        public static void Finish(Activity activity) => Looper.MainLooper.Invoke(() =>
        {
            bool wasFront = activity == Front;
            lock (activities)
                if (!activities.Remove(activity))
                    return;
            activity.Destroy();
            if (wasFront && Front != null)
                Resumed(Front);
        });

        /// <summary>
        /// Destroys every activity, the one in front first.
        /// </summary>
        public static void FinishAll() => Looper.MainLooper.Invoke(() =>
        {
            for (var activity = Front; activity != null; activity = Front)
            {
                lock (activities)
                    activities.Remove(activity);
                activity.Destroy();
            }
        });

        private static void Resumed(Activity activity) => ((Application)Application.Context).Notify(activity, (c, a) => c.OnActivityResumed(a));

        #endregion
    }
}
