/*
 * Stand-in for Mono.Android (not served by any registry here): a short message on the screen.
 */
using System.Collections.Generic;
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// A short message shown for a while over the app.
    /// </summary>
    public class Toast : Java.Lang.Object
    {
        #region Fields

        private static readonly List<string> shown = new List<string>();

        #endregion

        #region Constructors

        private Toast(string text)
        {
            Text = text;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the text of the toast.
        /// </summary>
        public string Text { get; }

        /// <summary>
        /// Stand-in only: the texts of the toasts shown so far, oldest first.
        /// </summary>
        public static IReadOnlyList<string> Shown
        {
            get { lock (shown) return shown.ToArray(); }
        }

        #endregion

        #region Methods

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        /// <summary>
        /// Shows the toast.
        /// </summary>
        public void Show()
        {
            lock (shown)
                shown.Add(Text);
        }

        #endregion
    }
}
