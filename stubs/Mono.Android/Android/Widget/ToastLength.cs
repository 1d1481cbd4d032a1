/*
 * Stand-in for Mono.Android (not served by any registry here): how long a toast stays.
 */
namespace Android.Widget
{
    /// <summary>
    /// How long a toast stays on the screen.
    /// </summary>
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
