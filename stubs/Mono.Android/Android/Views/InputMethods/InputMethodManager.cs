/*
 * Stand-in for Mono.Android (not served by any registry here): the on-screen keyboard.
 */
using Android.OS;

namespace Android.Views.InputMethods
{
    /// <summary>
    /// The device's keyboard service (the system service "input_method").
    /// </summary>
    public class InputMethodManager : Java.Lang.Object
    {
        #region Constructors

        internal InputMethodManager()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: whether the keyboard is on the screen.
        /// </summary>
        public bool IsKeyboardShown { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the keyboard for <paramref name="view"/>; false when the view cannot take the input focus.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags)
        {
            if (!view.RequestFocus())
                return false;
            IsKeyboardShown = true;
            return true;
        }

        /// <summary>
        /// Shows the keyboard if hidden, hides it if shown.
        /// </summary>
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => IsKeyboardShown = !IsKeyboardShown;

        /// <summary>
        /// Hides the keyboard; true when it was shown.
        /// </summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            bool shown = IsKeyboardShown;
            IsKeyboardShown = false;
            return shown;
        }

        #endregion
    }
}
