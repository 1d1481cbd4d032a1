/*
 * Plain data holder for one Wi-Fi network reported by a scan.
 */
namespace Rendarel.Services.Contracts
{
    public class WifiScanResult
    {
        public string Ssid { get; set; }
        public int Rssi { get; set; }
        public bool IsPasswordProtected { get; set; }
    }
}
