/*
 * Stand-in for Mono.Android (not served by any registry here): the columns of an openable document.
 */
namespace Android.Provider
{
    /// <summary>
    /// The columns every openable document has.
    /// </summary>
    public static class OpenableColumns
    {
        public const string DisplayName = "_display_name";
        public const string Size = "_size";
    }
}
