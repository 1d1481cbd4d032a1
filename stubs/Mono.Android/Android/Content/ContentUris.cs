/*
 * Stand-in for Mono.Android (not served by any registry here): content URIs of rows.
 */
namespace Android.Content
{
    /// <summary>
    /// Builds the URI of one row of a provider.
    /// </summary>
    public static class ContentUris
    {
        /// <summary>
        /// <paramref name="contentUri"/> with the row <paramref name="id"/> appended to its path.
        /// </summary>
        public static Net.Uri WithAppendedId(Net.Uri contentUri, long id) => Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
    }
}
