/*
 * Stand-in for Mono.Android (not served by any registry here): whether a view is shown.
 */
namespace Android.Views
{
    /// <summary>
    /// Whether a view is shown, hidden, or hidden and taking no room.
    /// </summary>
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }
}
