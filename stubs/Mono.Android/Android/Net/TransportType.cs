/*
 * Stand-in for Mono.Android (not served by any registry here): the transport of a network.
 */
namespace Android.Net
{
    /// <summary>
    /// The transport a network request asks for.
    /// </summary>
    public enum TransportType
    {
        Cellular = 0,
        Wifi = 1,
    }
}
