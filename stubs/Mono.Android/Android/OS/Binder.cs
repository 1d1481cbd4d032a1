/*
 * Stand-in for Mono.Android (not served by any registry here): the base of a service's binder.
 */
namespace Android.OS
{
    /// <summary>
    /// What a bound service hands its clients; in the same process, the object itself.
    /// </summary>
    public class Binder : Java.Lang.Object, IBinder
    {
    }
}
