/*
 * Stand-in host (the phone's part, not the app's): what the person sees on the stand-in phone,
 * printed on the console as it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Application = Android.App.Application;
using View = Android.Views.View;

namespace AndroidHost
{
    /// <summary>
    /// Follows the app's activities and, every 200 ms on the UI thread, the Forms page in front, the
    /// newest dialog and menu, the toasts and the other apps' activities that the app starts; it
    /// prints each as it comes, and a dialog again when what it shows changes.
    /// </summary>
    internal class ScreenWatcher : Application.IActivityLifecycleCallbacks
    {
        #region Fields

        private readonly Handler handler = new Handler(Looper.MainLooper);
        private string dialog;
        private PopupMenu menu;
        private Intent started;
        private int toasts;

        #endregion

        #region Properties

        /// <summary>
        /// The Forms page in front.
        /// </summary>
        public FormsScreen Forms { get; } = new FormsScreen();

        /// <summary>
        /// The activity in front.
        /// </summary>
        public Activity Front { get; private set; }

        /// <summary>
        /// The newest dialog on the screen.
        /// </summary>
        public Dialog Dialog => DeviceUser.WaitForDialog(0);

        #endregion

        #region Methods

        /// <summary>
        /// Starts following the app.
        /// </summary>
        public void Start()
        {
            ((Application)Application.Context).RegisterActivityLifecycleCallbacks(this);
            handler.Post(Watch);
        }

        public void OnActivityCreated(Activity activity, Bundle savedInstanceState)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            Front = activity;
            Console.WriteLine($"activity: {activity.GetType().FullName}");
        }

        public void OnActivityDestroyed(Activity activity)
        {
            if (Front == activity)
                Front = null;
            Console.WriteLine($"activity ended: {activity.GetType().FullName}");
        }

        /// <summary>
        /// The id names and texts of the views in <paramref name="view"/> that have an id and are not gone; a list's
        /// with the texts of its rows, as its adapter makes them.
        /// </summary>
        public static IEnumerable<string> Describe(View view) => Views(view).Where(shown => shown.Id != 0).Select(shown =>
        {
            string name = Application.Context.Resources.GetResourceEntryName(shown.Id);
            switch (shown)
            {
                case TextView text:
                    return $"{name} \"{text.Text}\"";
                case ListView list when list.Adapter != null:
                    return $"{name} rows: " + string.Join(", ", Enumerable.Range(0, list.Adapter.Count).Select(row => string.Join(" ", Views(list.Adapter.GetView(row, null, list)).OfType<TextView>().Select(text => text.Text))));
                default:
                    return name;
            }
        });

        /// <summary>
        /// <paramref name="view"/> and the views in it, those that are not gone.
        /// </summary>
        public static IEnumerable<View> Views(View view) => view == null || view.Visibility == ViewStates.Gone ? Enumerable.Empty<View>()
            : new[] { view }.Concat(view is ViewGroup group ? Enumerable.Range(0, group.ChildCount).SelectMany(i => Views(group.GetChildAt(i))) : Enumerable.Empty<View>());

        private void Watch()
        {
            try
            {
                Show();
            }
            catch (Exception e)
            {
                Console.WriteLine("screen: " + e);
            }
            handler.PostDelayed(Watch, 200);
        }

        private void Show()
        {
            Forms.Watch();

            var newest = Dialog;
            string views = newest == null ? null : string.Join(" | ", Describe(newest.Window.DecorView));
            string shown = newest == null ? null : "dialog: " + (newest is AlertDialog alert
                ? $"{alert.Title} | {alert.Message} | items: {string.Join(", ", alert.Items ?? new string[0])} | buttons: " +
                  string.Join(", ", new[] { DialogButtonType.Positive, DialogButtonType.Negative }.Select(b => alert.GetButton((int)b)?.Text).Where(t => t != null)) +
                  (views == "" ? "" : " | views: " + views)
                : views);
            if (shown != null && shown != dialog)
                Console.WriteLine(shown);
            dialog = shown;

            var popup = DeviceUser.WaitForMenu(0);
            if (popup != null && popup != menu)
                Console.WriteLine("menu: " + string.Join(", ", popup.Titles));
            menu = popup;

            var other = DeviceUser.WaitForActivity(0);
            if (other != null && other != started)
                Console.WriteLine($"other app asked: {other.Action} {other.Data?.ToString() ?? other.Type}".TrimEnd());
            started = other;

            foreach (var text in Toast.Shown.Skip(toasts))
                Console.WriteLine("toast: " + text);
            toasts = Toast.Shown.Count;
        }

        #endregion
    }
}
