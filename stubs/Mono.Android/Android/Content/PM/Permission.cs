/*
 * Stand-in for Mono.Android (not served by any registry here): the answer to a permission request.
 */
namespace Android.Content.PM
{
    /// <summary>
    /// Whether a permission was granted.
    /// </summary>
    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }
}
