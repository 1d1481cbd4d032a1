/*
 * Stand-in for Mono.Android (not served by any registry here): optional parts of a window.
 */
namespace Android.Views
{
    /// <summary>
    /// Optional parts of a window.
    /// </summary>
    public enum WindowFeatures
    {
        NoTitle = 1,
    }
}
