/*
 * Stand-in for Mono.Android (not served by any registry here): a Wi-Fi network in range.
 */
namespace Android.Net.Wifi
{
    /// <summary>
    /// A Wi-Fi network that a scan found.
    /// </summary>
    public class ScanResult : Java.Lang.Object
    {
        internal ScanResult(string ssid, int level, string capabilities)
        {
            Ssid = ssid;
            Level = level;
            Capabilities = capabilities;
        }

        public string Ssid { get; }

        /// <summary>
        /// The signal strength in dBm.
        /// </summary>
        public int Level { get; }

        /// <summary>
        /// The security of the network, such as "[WPA2-PSK-CCMP][ESS]".
        /// </summary>
        public string Capabilities { get; }
    }
}
