/*
 * Stand-in for Mono.Android (not served by any registry here): a view on the screen.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;

namespace Android.Views
{
    /// <summary>
    /// A view: its id, visibility and enabled state, its click, its size and the work posted to it.
    /// The stand-in draws nothing: a view's height is the one its layout parameters give, or else
    /// the height of its content.
    /// </summary>
    public class View : Java.Lang.Object
    {
        #region Fields

        private readonly List<Action> posted = new List<Action>();

        #endregion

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

        /// <summary>
        /// What the app keeps with the view.
        /// </summary>
        public Java.Lang.Object Tag { get; set; }

        /// <summary>
        /// What is drawn behind the view.
        /// </summary>
        public Drawable Background { get; set; }

        /// <summary>
        /// What accessibility services read for the view.
        /// </summary>
        public string ContentDescription { get; set; }

        /// <summary>
        /// What the system bars show while the view is visible.
        /// </summary>
        public StatusBarVisibility SystemUiVisibility { get; set; }

        /// <summary>
        /// Whether the view shows a vertical scroll bar.
        /// </summary>
        public bool VerticalScrollBarEnabled { get; set; }

        /// <summary>
        /// How the view is laid out in its parent.
        /// </summary>
        public ViewGroup.LayoutParams LayoutParameters { get; set; } = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        /// <summary>
        /// True when a new layout pass was asked for.
        /// </summary>
        public bool IsLayoutRequested { get; private set; }

        /// <summary>
        /// The height the view is laid out with, in pixels.
        /// </summary>
        public int Height => LayoutParameters.Height >= 0 ? LayoutParameters.Height : ContentHeight;

        /// <summary>
        /// The height found by the last <see cref="Measure"/>.
        /// </summary>
        public int MeasuredHeight { get; private set; }

        /// <summary>
        /// The height the content of the view needs.
        /// </summary>
        protected virtual int ContentHeight => 0;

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

        /// <summary>
        /// Runs <paramref name="action"/> on the UI thread later, unless <see cref="RemoveCallbacks"/> takes it back first.
        /// </summary>
        public bool Post(Action action)
        {
            lock (posted)
                posted.Add(action);
            new Handler(Looper.MainLooper).Post(() =>
            {
                bool still;
                lock (posted)
                    still = posted.Remove(action);
                if (still)
                    action();
            });
            return true;
        }

        /// <summary>
        /// Takes back <paramref name="action"/> if it was posted and has not run yet.
        /// </summary>
        public bool RemoveCallbacks(Action action)
        {
            lock (posted)
                return posted.Remove(action);
        }

        /// <summary>
        /// Asks for a new layout pass.
        /// </summary>
        public void RequestLayout() => IsLayoutRequested = true;

        /// <summary>
        /// Finds the size of the view within the parent's constraints.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var mode = (MeasureSpecMode)(heightMeasureSpec & unchecked((int)0xC0000000));
            int size = heightMeasureSpec & 0x3FFFFFFF;
            MeasuredHeight = mode == MeasureSpecMode.Exactly ? size : mode == MeasureSpecMode.AtMost ? Math.Min(size, Height) : Height;
        }

        internal virtual View Find(int id) => Id == id ? this : null;

        #endregion

        #region Nested types

        /// <summary>
        /// Packs a size and a mode into a measure spec.
        /// </summary>
        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        }

        #endregion
    }
}
