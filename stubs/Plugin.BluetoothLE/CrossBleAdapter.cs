/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): the entry point to the phone's
 * radio. The stand-in radio is an Adapter that hears the peripherals put in its range.
 */
namespace Plugin.BluetoothLE
{
    /// <summary>
    /// The entry point to the phone's Bluetooth LE radio
    /// </summary>
    public static class CrossBleAdapter
    {
        /// <summary>
        /// Gets or sets the radio
        /// </summary>
        public static IAdapter Current { get; set; } = new Adapter();
    }
}
