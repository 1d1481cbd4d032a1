/*
 * Stand-in for Mono.Android (not served by any registry here): the Wi-Fi manager.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Net.Wifi
{
    /// <summary>
    /// The device's Wi-Fi (the system service "wifi"): the networks in range (given by the host,
    /// <see cref="AddAccessPoint"/>), the results of the last scan, the saved networks, and the one
    /// joined, which the connectivity manager then has. A saved network is joined when it is in
    /// range and its key is the network's password (or both have none).
    /// </summary>
    public class WifiManager : Java.Lang.Object
    {
        #region Constants

        public const string ScanResultsAvailableAction = "android.net.wifi.SCAN_RESULTS";

        #endregion

        #region Fields

        private readonly ConnectivityManager connectivity;
        private readonly List<(ScanResult Result, string Password)> inRange = new List<(ScanResult, string)>();
        private readonly List<WifiConfiguration> configured = new List<WifiConfiguration>();
        private List<ScanResult> scanned = new List<ScanResult>();
        private WifiConfiguration enabled;
        private (Network Network, string Ssid) joined;
        private int lastNetworkId;

        #endregion

        #region Constructors

        internal WifiManager(ConnectivityManager connectivity)
        {
            this.connectivity = connectivity;
        }

        #endregion

        #region Properties

        public bool IsWifiEnabled { get; private set; } = true;

        /// <summary>
        /// The networks the last scan found.
        /// </summary>
        public IList<ScanResult> ScanResults
        {
            get { lock (inRange) return scanned.ToList(); }
        }

        /// <summary>
        /// The networks saved on the device.
        /// </summary>
        public IList<WifiConfiguration> ConfiguredNetworks
        {
            get { lock (inRange) return configured.ToList(); }
        }

        /// <summary>
        /// The network joined now.
        /// </summary>
        public WifiInfo ConnectionInfo
        {
            get { lock (inRange) return new WifiInfo(joined.Network == null ? "<unknown ssid>" : joined.Ssid); }
        }

        #endregion

        #region Methods

        public bool SetWifiEnabled(bool enabled)
        {
            IsWifiEnabled = enabled;
            if (!enabled)
                Disconnect();
            return true;
        }

        /// <summary>
        /// Scans for networks; the results are broadcast as <see cref="ScanResultsAvailableAction"/>.
        /// </summary>
        public bool StartScan()
        {
            if (!IsWifiEnabled)
                return false;
            lock (inRange)
                scanned = inRange.Select(n => n.Result).ToList();
            Context.Broadcast(new Intent(ScanResultsAvailableAction));
            return true;
        }

        /// <summary>
        /// Saves <paramref name="config"/>; its new network id, or -1 when it has no SSID.
        /// </summary>
        public int AddNetwork(WifiConfiguration config)
        {
            if (config.Ssid == null)
                return -1;
            lock (inRange)
            {
                config.NetworkId = ++lastNetworkId;
                configured.Add(config);
            }
            return config.NetworkId;
        }

        /// <summary>
        /// Lets the device use the saved network <paramref name="netId"/> (the only one it may join
        /// when <paramref name="attemptConnect"/>, which joins it now).
        /// </summary>
        public bool EnableNetwork(int netId, bool attemptConnect)
        {
            lock (inRange)
                enabled = configured.FirstOrDefault(c => c.NetworkId == netId);
            if (enabled != null && attemptConnect)
                Join(enabled);
            return enabled != null;
        }

        /// <summary>
        /// Joins the enabled network if not on one; false when Wi-Fi is off or no network is enabled.
        /// </summary>
        public bool Reconnect()
        {
            if (!IsWifiEnabled || enabled == null)
                return false;
            if (joined.Network == null)
                Join(enabled);
            return true;
        }

        /// <summary>
        /// Leaves the network joined.
        /// </summary>
        public bool Disconnect()
        {
            Network left;
            lock (inRange)
            {
                left = joined.Network;
                joined = (null, null);
            }
            if (left != null)
                connectivity.Disconnect(left);
            return true;
        }

        /// <summary>
        /// Stand-in only: a network of <paramref name="ssid"/> comes in range with signal
        /// <paramref name="level"/> (dBm), open when <paramref name="password"/> is null.
        /// </summary>
        public void AddAccessPoint(string ssid, string password, int level)
        {
            lock (inRange)
                inRange.Add((new ScanResult(ssid, level, password == null ? "[ESS]" : "[WPA2-PSK-CCMP][ESS]"), password));
        }

        private void Join(WifiConfiguration config)
        {
            bool fits;
            lock (inRange)
                fits = IsWifiEnabled && inRange.Any(n => $"\"{n.Result.Ssid}\"" == config.Ssid &&
                    (n.Password == null ? config.PreSharedKey == null : config.PreSharedKey == $"\"{n.Password}\""));
            if (!fits)
                return;
            Disconnect();
            var network = connectivity.Connect(ConnectivityType.Wifi, config.Ssid);
            lock (inRange)
                joined = (network, config.Ssid);
        }

        #endregion
    }
}
