/*
 * Stand-in for Mono.Android (not served by any registry here): the Wi-Fi connection.
 */
namespace Android.Net.Wifi
{
    /// <summary>
    /// The Wi-Fi network the device is connected to.
    /// </summary>
    public class WifiInfo : Java.Lang.Object
    {
        internal WifiInfo(string ssid)
        {
            SSID = ssid;
        }

        /// <summary>
        /// The SSID in double quotes, or "&lt;unknown ssid&gt;" when not connected.
        /// </summary>
        public string SSID { get; }
    }
}
