/*
 * Stand-in for Mono.Android (not served by any registry here): how a Wi-Fi network is secured.
 */
namespace Android.Net.Wifi
{
    /// <summary>
    /// How a Wi-Fi network is secured.
    /// </summary>
    public enum KeyManagementType
    {
        None = 0,
        WpaPsk = 1,
    }
}
