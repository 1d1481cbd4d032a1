/*
 * Stand-in for Mono.Android (not served by any registry here): a saved Wi-Fi network.
 */
namespace Android.Net.Wifi
{
    /// <summary>
    /// A Wi-Fi network saved on the device, with its key.
    /// </summary>
    public class WifiConfiguration : Java.Lang.Object
    {
        /// <summary>
        /// The SSID in double quotes.
        /// </summary>
        public string Ssid { get; set; }

        public WifiStatus StatusField { get; set; }

        public int Priority { get; set; }

        public bool HiddenSSID { get; set; }

        /// <summary>
        /// The key managements (by <see cref="KeyManagementType"/>) the network allows.
        /// </summary>
        public Java.Util.BitSet AllowedKeyManagement { get; } = new Java.Util.BitSet();

        /// <summary>
        /// The WPA passphrase in double quotes, or null.
        /// </summary>
        public string PreSharedKey { get; set; }

        public int NetworkId { get; set; } = -1;
    }
}
