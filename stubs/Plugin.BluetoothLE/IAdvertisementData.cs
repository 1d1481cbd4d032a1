/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): what a peripheral advertises.
 */
namespace Plugin.BluetoothLE
{
    /// <summary>
    /// What a peripheral advertises
    /// </summary>
    public interface IAdvertisementData
    {
        /// <summary>
        /// Gets the advertised local name
        /// </summary>
        string LocalName { get; }
    }
}
