/*
 * Stand-in for Mono.Android (not served by any registry here): a view on the screen.
 */
using System;
using Android.Content;
using Android.OS;

namespace Android.Views
{
    /// <summary>
    /// A view: its id, visibility and enabled state, and its click.
    /// </summary>
    public class View : Java.Lang.Object
    {
        #region Constructors

        public View(Context context)
        {
            Context = context;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when the view is tapped.
        /// </summary>
        public event EventHandler Click;

        #endregion

        #region Properties

        /// <summary>
        /// The context the view was created in.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// The resource id of the view (0 when it has none).
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Whether the view answers taps.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Whether the view is shown.
        /// </summary>
        public ViewStates Visibility { get; set; }

        /// <summary>
        /// The token of the window the view is in; the stand-in's windows have none.
        /// </summary>
        public IBinder WindowToken => null;

        #endregion

        #region Methods

        /// <summary>
        /// The view with <paramref name="id"/>: this one or one inside it, or null.
        /// </summary>
        public T FindViewById<T>(int id) where T : View => Find(id) as T;

        /// <summary>
        /// Asks for the input focus.
        /// </summary>
        public bool RequestFocus() => Visibility == ViewStates.Visible && Enabled;

        /// <summary>
        /// A tap on the view: raises <see cref="Click"/>. Stand-in: a tap on a disabled view does
        /// nothing and returns false, as for the person at the phone.
        /// </summary>
        public bool PerformClick()
        {
            if (!Enabled)
                return false;
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        internal virtual View Find(int id) => Id == id ? this : null;

        #endregion
    }
}
