/*
 * Stand-in for Mono.Android (not served by any registry here): access to content by URI.
 */
using System.IO;
using Android.Database;

namespace Android.Content
{
    /// <summary>
    /// Opens content by URI. The stand-in device has no content providers: file URIs open their
    /// file, and content URIs are known to no provider.
    /// </summary>
    public class ContentResolver : Java.Lang.Object
    {
        #region Methods

        /// <summary>
        /// The MIME type a provider gives <paramref name="uri"/>; null for files and for URIs no provider knows.
        /// </summary>
        public string GetType(Net.Uri uri) => null;

        /// <summary>
        /// Asks the provider of <paramref name="uri"/> for rows; null when no provider knows it.
        /// </summary>
        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;

        /// <summary>
        /// Opens the content of <paramref name="uri"/> for reading.
        /// </summary>
        public Stream OpenInputStream(Net.Uri uri) => uri.Scheme == "file"
            ? File.OpenRead(uri.Path)
            : throw new FileNotFoundException($"No content provider: {uri}");

        #endregion
    }
}
