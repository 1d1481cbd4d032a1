/*
 * Stand-in only (no Android API): the person at the stand-in phone. A test or a console host uses
 * it to answer what the app shows: the dialogs on the screen and the activities started for a
 * result (file pickers, share sheets), which on a phone are other apps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Reads and answers what the app shows, as a person would, on the UI thread.
    /// </summary>
    public static class DeviceUser
    {
        #region Fields

        private static readonly List<(Activity Caller, Intent Intent, int RequestCode)> started = new List<(Activity, Intent, int)>();

        #endregion

        #region Methods

        /// <summary>
        /// The newest dialog on the screen (that <paramref name="wanted"/> accepts, when given), waiting up to <paramref name="timeoutMillis"/> ms for one (null if none came).
        /// </summary>
        public static Dialog WaitForDialog(int timeoutMillis = 5000, Func<Dialog, bool> wanted = null) => Dialog.WaitForShown(timeoutMillis, wanted ?? (dialog => true));

        /// <summary>
        /// Types <paramref name="text"/> into <paramref name="field"/>, replacing what it held.
        /// </summary>
        public static void Type(EditText field, string text) => Looper.MainLooper.Invoke(() => field.Text = text);

        /// <summary>
        /// Presses the keyboard's action key (Done, Next, …) while typing in <paramref name="field"/>.
        /// </summary>
        public static void PressAction(EditText field) => Looper.MainLooper.Invoke(field.PressAction);

        /// <summary>
        /// Taps <paramref name="view"/> (a button of a dialog's or an activity's layout); false when it is disabled.
        /// </summary>
        public static bool Tap(View view)
        {
            bool tapped = false;
            Looper.MainLooper.Invoke(() => tapped = view.PerformClick());
            return tapped;
        }

        /// <summary>
        /// Taps <paramref name="button"/> of <paramref name="dialog"/>; false when it has no such button or it is disabled.
        /// </summary>
        public static bool Click(AlertDialog dialog, DialogButtonType button)
        {
            bool clicked = false;
            Looper.MainLooper.Invoke(() => clicked = dialog.GetButton((int)button)?.PerformClick() ?? false);
            return clicked;
        }

        /// <summary>
        /// Taps item <paramref name="which"/> of the list that <paramref name="dialog"/> shows.
        /// </summary>
        public static void Choose(AlertDialog dialog, int which) => Looper.MainLooper.Invoke(() => dialog.ClickItem(which));

        /// <summary>
        /// The newest menu on the screen, waiting up to <paramref name="timeoutMillis"/> ms for one (null if none came).
        /// </summary>
        public static PopupMenu WaitForMenu(int timeoutMillis = 5000) => PopupMenu.WaitForShown(timeoutMillis);

        /// <summary>
        /// Taps item <paramref name="which"/> of <paramref name="menu"/>.
        /// </summary>
        public static void Choose(PopupMenu menu, int which) => Looper.MainLooper.Invoke(() => menu.Pick(which));

        /// <summary>
        /// The intent of the oldest activity of another app (a picker, a share sheet, a mail or PDF app,
        /// the settings) started and not ended yet, waiting up to <paramref name="timeoutMillis"/> ms
        /// for one (null if none came).
        /// </summary>
        public static Intent WaitForActivity(int timeoutMillis = 5000)
        {
            lock (started)
            {
                if (started.Count == 0)
                    Monitor.Wait(started, timeoutMillis);
                return started.FirstOrDefault().Intent;
            }
        }

        /// <summary>
        /// Ends the oldest activity of another app started with <paramref name="result"/> and <paramref name="data"/>,
        /// which go back to the activity that started it when it asked for a result.
        /// </summary>
        public static void Finish(Result result, Intent data)
        {
            (Activity Caller, Intent Intent, int RequestCode) request;
            lock (started)
            {
                request = started[0];
                started.RemoveAt(0);
            }
            if (request.RequestCode >= 0)
                Looper.MainLooper.Invoke(() => request.Caller.DeliverResult(request.RequestCode, result, data));
        }

        internal static void Start(Activity caller, Intent intent, int requestCode)
        {
            lock (started)
            {
                started.Add((caller, intent, requestCode));
                Monitor.PulseAll(started);
            }
        }

        #endregion
    }
}
