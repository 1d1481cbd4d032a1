/*
 * Stand-in for Mono.Android (not served by any registry here): what the system bars show.
 */
namespace Android.Views
{
    /// <summary>
    /// What the system bars show over a window.
    /// </summary>
    public enum StatusBarVisibility
    {
        Visible = 0,
    }
}
