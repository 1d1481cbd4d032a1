/*
 * Stand-in for Mono.Android (not served by any registry here): a reference to an object of the system.
 */
namespace Android.OS
{
    /// <summary>
    /// A reference to a system object, such as the window a view is shown in.
    /// </summary>
    public interface IBinder
    {
    }
}
