/*
 * Stand-in for Mono.Android (not served by any registry here): the window of an activity or dialog.
 */
using Android.Content;

namespace Android.Views
{
    /// <summary>
    /// A window: its root view, its flags and features, how it makes room for the keyboard, and
    /// the colour of the status bar over it.
    /// </summary>
    public class Window : Java.Lang.Object
    {
        #region Constructors

        internal Window(Context context)
        {
            DecorView = new ViewGroup(context);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The top view of the window, which holds its content.
        /// </summary>
        public View DecorView { get; }

        /// <summary>
        /// Stand-in only: how the window makes room for the keyboard.
        /// </summary>
        public SoftInput SoftInputMode { get; private set; }

        /// <summary>
        /// Stand-in only: the flags set.
        /// </summary>
        public WindowManagerFlags Flags { get; private set; }

        /// <summary>
        /// Stand-in only: the features asked for.
        /// </summary>
        public WindowFeatures Features { get; private set; }

        /// <summary>
        /// The colour of the status bar.
        /// </summary>
        public Graphics.Color StatusBarColor { get; private set; }

        #endregion

        #region Methods

        public void SetSoftInputMode(SoftInput mode) => SoftInputMode = mode;

        /// <summary>
        /// Shows <paramref name="view"/> as the window's content.
        /// </summary>
        public void SetContentView(View view)
        {
            var decor = (ViewGroup)DecorView;
            decor.RemoveAllViews();
            decor.AddView(view);
        }

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetStatusBarColor(Graphics.Color color) => StatusBarColor = color;

        /// <summary>
        /// Asks for an optional part of the window (before its content is set).
        /// </summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            Features |= featureId;
            return true;
        }

        #endregion
    }
}
