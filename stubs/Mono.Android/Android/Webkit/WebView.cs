/*
 * Stand-in for Mono.Android (not served by any registry here): the web view.
 */
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace Android.Webkit
{
    /// <summary>
    /// A view that shows web pages; the stand-in device has no WebView provider installed.
    /// </summary>
    public class WebView : View
    {
        public WebView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The package that provides the WebView, or null when none is installed.
        /// </summary>
        public static PackageInfo CurrentWebViewPackage => null;
    }
}
