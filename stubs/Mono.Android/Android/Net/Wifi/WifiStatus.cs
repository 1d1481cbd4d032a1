/*
 * Stand-in for Mono.Android (not served by any registry here): the status of a saved Wi-Fi network.
 */
namespace Android.Net.Wifi
{
    /// <summary>
    /// The status of a saved Wi-Fi network.
    /// </summary>
    public enum WifiStatus
    {
        Current = 0,
        Disabled = 1,
        Enabled = 2,
    }
}
