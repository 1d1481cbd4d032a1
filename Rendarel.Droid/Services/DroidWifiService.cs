/*
 * Scans for and joins Wi-Fi networks, reports whether Wi-Fi is on and opens the system Wi-Fi
 * settings. Scan and Connect block the calling thread for up to ten seconds on a wait handle. A
 * broadcast receiver or a network callback sets the handle, and the listener unregisters itself
 * when it fires. The platform managers are looked up on first use and cached. Connectivity changes
 * reported by Xamarin.Essentials raise a property change for IsWifiEnabled, so bound views can
 * refresh.
 */
using Android.App;
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using Rendarel.Services.Contracts;
using ObvaVex.Components.Entities;
using Plugin.CurrentActivity;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Application = Android.App.Application;

namespace Rendarel.Droid.Services
{
    public class DroidWifiService : NotificableEntity, IWifiService
    {
        private WifiManager wifiManager;
        private ConnectivityManager connectivityManager;

        private WifiManager WifiManager => wifiManager ?? (wifiManager = (WifiManager)Application.Context.GetSystemService(Android.Content.Context.WifiService));

        private ConnectivityManager ConnectivityManager => connectivityManager ?? (connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Android.Content.Context.ConnectivityService));

        /// <summary>
        /// The highest priority among saved networks, or 0 when the list is null or empty; a new network
        /// gets one more, so saved priorities 3 and 7 give it 8.
        /// </summary>
        private int MaxConfigurationsPriority => WifiManager?.ConfiguredNetworks?.Select(configuration => configuration.Priority)?.DefaultIfEmpty(0)?.Max() ?? 0;

        /// <summary>
        /// Turns the scan-results broadcast into an event, so Scan can stop waiting.
        /// </summary>
        private class WifiMonitor : BroadcastReceiver
        {
            public event System.EventHandler OnReceiveCompleted;

            public override void OnReceive(Context context, Intent intent)
            {
                OnReceiveCompleted?.Invoke(this, System.EventArgs.Empty);
            }
        }

        public bool IsWifiEnabled => WifiManager.IsWifiEnabled;

        public DroidWifiService()
        {
            Xamarin.Essentials.Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }

        public List<WifiScanResult> Scan()
        {
            ManualResetEvent waitHandle = new ManualResetEvent(false);
            List<WifiScanResult> results = new List<WifiScanResult>();
            var monitor = new WifiMonitor();

            // Declared before it is assigned, so the handler can refer to itself when it
            // unsubscribes.
            System.EventHandler onReceiveCompleted = null;
            onReceiveCompleted = (sender, e) =>
            {
                // Results with an empty SSID are skipped. A network counts as protected when its
                // capability string mentions WEP or WPA in either case, so "[WPA2-PSK-CCMP][ESS]"
                // counts. The list is ordered strongest signal first.
                results = WifiManager?.ScanResults?.
                    Where(result => !string.IsNullOrEmpty(result.Ssid)).
                    Select(result => new WifiScanResult()
                    {
                        Ssid = result.Ssid,
                        Rssi = result.Level,
                        IsPasswordProtected = result.Capabilities.Contains("WEP") ||
                                              result.Capabilities.Contains("wep") ||
                                              result.Capabilities.Contains("WPA") ||
                                              result.Capabilities.Contains("wpa")
                    }).
                    OrderByDescending(result => result.Rssi).Distinct().ToList();
                // Stays an empty list when the manager or its scan results are null.
                results = results ?? new List<WifiScanResult>();

                // The receiver is removed inside its own handler, so it fires once per Scan call.
                CrossCurrentActivity.Current.Activity.UnregisterReceiver(monitor);
                monitor.OnReceiveCompleted -= onReceiveCompleted;
                waitHandle.Set();
            };
            monitor.OnReceiveCompleted += onReceiveCompleted;
            // The receiver is registered before the scan starts, so the results broadcast cannot
            // arrive before anything is listening.
            CrossCurrentActivity.Current.Activity.RegisterReceiver(monitor, new IntentFilter("android.net.wifi.SCAN_RESULTS"));
            WifiManager?.StartScan();

            // If no broadcast arrives within 10 seconds, the empty list created above is returned
            // and the receiver is removed here.
            if (!waitHandle.WaitOne(10000))
            {
                monitor.OnReceiveCompleted -= onReceiveCompleted;
                CrossCurrentActivity.Current.Activity.UnregisterReceiver(monitor);
            }

            return results;
        }

        public bool Connect(string ssid, string password)
        {
            // Android reports SSIDs wrapped in double quotes, so the name is compared in quoted
            // form: Lab is matched as "Lab" with the quotes. If that network is already connected,
            // the method returns true at once.
            if (WifiManager.ConnectionInfo.SSID == $"\"{ssid}\"")
                return true;

            ManualResetEvent waitHandle = new ManualResetEvent(false);
            bool result = false;

            // A saved configuration is reused, keeping its stored key and network id.
            var config = WifiManager.ConfiguredNetworks?.
                            FirstOrDefault(configuration => configuration.Ssid == $"\"{ssid}\"");

            if (config == null)
            {
                config = new WifiConfiguration()
                {
                    Ssid = $"\"{ssid}\"",
                    StatusField = WifiStatus.Enabled,
                    Priority = MaxConfigurationsPriority + 1
                };

                // A null or empty password sets up an open network with no key management;
                // otherwise the passphrase is quoted, as the API expects for a text key.
                if (string.IsNullOrEmpty(password))
                {
                    config.HiddenSSID = true;
                    config.AllowedKeyManagement.Set((int)KeyManagementType.None);
                }
                else
                    config.PreSharedKey = $"\"{password}\"";

                // AddNetwork returns the new id, or -1 on failure; -1 is also used when the
                // manager is null.
                config.NetworkId = WifiManager?.AddNetwork(config) ?? -1;
            }

            // The callback fires for every Wi-Fi network that becomes available; only one whose
            // extra info equals the quoted SSID ends the wait with success.
            var request = new NetworkRequest.Builder();
            request.AddTransportType(TransportType.Wifi);
            var networkCallback = new CustomNetworkCallback();
            networkCallback.CustomOnAvailable = (network) =>
            {
                var wifiInfo = ConnectivityManager?.GetNetworkInfo(network);
                if (wifiInfo?.ExtraInfo?.Equals(config.Ssid) ?? false)
                {
                    ConnectivityManager?.UnregisterNetworkCallback(networkCallback);
                    result = true;
                    waitHandle.Set();
                }
            };
            ConnectivityManager?.RegisterNetworkCallback(request.Build(), networkCallback);

            // Disconnecting and then enabling with disableOthers set to true makes the device move
            // to this network.
            WifiManager?.Disconnect();

            WifiManager?.EnableNetwork(config.NetworkId, true);

            // If Reconnect is refused, the wait ends at once and result stays false.
            if (!(WifiManager?.Reconnect() ?? false))
                waitHandle.Set();

            waitHandle.WaitOne(10000);

            // On a timeout or refusal the callback is still registered, so it is removed here.
            if (!result)
                ConnectivityManager?.UnregisterNetworkCallback(networkCallback);

            return result;
        }

        public bool EnsureWifi()
        {
            // Returns whether the request to turn Wi-Fi on was accepted, not whether Wi-Fi is
            // already on.
            return WifiManager?.SetWifiEnabled(true) ?? false;
        }

        public bool IsWifiConnected()
        {
            // True when any known network is Wi-Fi, whether or not it is the active one.
            return ConnectivityManager.GetAllNetworks().Any(n => ConnectivityManager.GetNetworkInfo(n).Type == ConnectivityType.Wifi);
        }

        public void NavigateToSettings()
        {
            var activity = CrossCurrentActivity.Current.Activity as Activity;
            activity.StartActivity(new Intent(Android.Provider.Settings.ActionWifiSettings));
        }

        private void Connectivity_ConnectivityChanged(object sender, Xamarin.Essentials.ConnectivityChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsWifiEnabled));
        }

        /// <summary>
        /// Wraps the platform callback in a delegate, so Connect can pass in a lambda that uses its
        /// own local variables.
        /// </summary>
        private class CustomNetworkCallback : ConnectivityManager.NetworkCallback
        {
            public System.Action<Network> CustomOnAvailable { get; set; }

            public override void OnAvailable(Network network)
            {
                base.OnAvailable(network);
                CustomOnAvailable?.Invoke(network);
            }
        }
    }
}
