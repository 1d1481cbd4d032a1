/*
 * Registers a FileProvider content provider under AUTHORITY, so the app can share its files with
 * other apps through content URIs instead of raw file paths.
 */
using Android.Content;
using Android.Support.V4.Content;

namespace Rendarel.Droid.Providers
{
    [ContentProvider(new[] { AUTHORITY })]
    public class GenericFileProvider : FileProvider
    {
        /// <summary>
        /// The authority, which is how your code talks to the Content Provider
        /// </summary>
        public const string AUTHORITY = "com.pribero.controlla.provider";
    }
}
