/*
 * Stand-in for Mono.Android (not served by any registry here): the kind of a network.
 */
namespace Android.Net
{
    /// <summary>
    /// The kind of a network.
    /// </summary>
    public enum ConnectivityType
    {
        Mobile = 0,
        Wifi = 1,
    }
}
