/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): an advertisement heard in a scan.
 */
namespace Plugin.BluetoothLE
{
    /// <summary>
    /// An advertisement heard in a scan
    /// </summary>
    public interface IScanResult
    {
        /// <summary>
        /// Gets the peripheral that sent it
        /// </summary>
        IDevice Device { get; }

        /// <summary>
        /// Gets the signal strength in dBm
        /// </summary>
        int Rssi { get; }

        /// <summary>
        /// Gets what the peripheral advertised
        /// </summary>
        IAdvertisementData AdvertisementData { get; }
    }
}
