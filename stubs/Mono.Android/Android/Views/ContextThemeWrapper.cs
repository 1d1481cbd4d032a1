/*
 * Stand-in for Mono.Android (not served by any registry here): a context with its own theme.
 */
using Android.Content;

namespace Android.Views
{
    /// <summary>
    /// A context that shows what it builds with the theme (a style resource) it is given.
    /// </summary>
    public class ContextThemeWrapper : Context
    {
        public ContextThemeWrapper(Context @base, int themeResId)
        {
            BaseContext = @base;
            ThemeResId = themeResId;
        }

        public Context BaseContext { get; }

        /// <summary>
        /// Stand-in only: the style resource of the theme.
        /// </summary>
        public int ThemeResId { get; }
    }
}
