/*
 * Stand-in for the Android support library (not served by any registry here): shares files by content URI.
 */
using Android.Content;

namespace Android.Support.V4.Content
{
    /// <summary>
    /// Hands out content URIs for the app's files, so that other apps may read them.
    /// </summary>
    public class FileProvider : Java.Lang.Object
    {
        /// <summary>
        /// The content URI of <paramref name="file"/> under <paramref name="authority"/>.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + new System.Uri(file.AbsolutePath).AbsolutePath);
    }
}
