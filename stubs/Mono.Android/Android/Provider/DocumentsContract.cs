/*
 * Stand-in for Mono.Android (not served by any registry here): the URIs of document providers.
 */
using Android.Content;

namespace Android.Provider
{
    /// <summary>
    /// Reads the URIs that document providers give (content://authority/document/id).
    /// </summary>
    public static class DocumentsContract
    {
        /// <summary>
        /// True when <paramref name="uri"/> names a document of a provider.
        /// </summary>
        public static bool IsDocumentUri(Context context, Net.Uri uri) =>
            uri?.Scheme == "content" && uri.Path.StartsWith("/document/");

        /// <summary>
        /// The id of the document that <paramref name="documentUri"/> names.
        /// </summary>
        public static string GetDocumentId(Net.Uri documentUri) => documentUri.Path.Substring("/document/".Length);
    }
}
