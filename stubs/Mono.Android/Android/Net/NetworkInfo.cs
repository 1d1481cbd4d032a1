/*
 * Stand-in for Mono.Android (not served by any registry here): the state of a network.
 */
namespace Android.Net
{
    /// <summary>
    /// The kind and state of a network.
    /// </summary>
    public class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type, string extraInfo)
        {
            Type = type;
            ExtraInfo = extraInfo;
        }

        public ConnectivityType Type { get; }

        /// <summary>
        /// More about the network: for Wi-Fi, its SSID in double quotes.
        /// </summary>
        public string ExtraInfo { get; }

        /// <summary>
        /// True while the device is connected to the network.
        /// </summary>
        public bool IsConnected { get; internal set; } = true;
    }
}
