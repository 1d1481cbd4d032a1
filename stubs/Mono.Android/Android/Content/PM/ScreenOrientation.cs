/*
 * Stand-in for Mono.Android (not served by any registry here): the orientation an activity asks for.
 */
namespace Android.Content.PM
{
    /// <summary>
    /// The screen orientation an activity asks for.
    /// </summary>
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1,
        User = 2,
    }
}
