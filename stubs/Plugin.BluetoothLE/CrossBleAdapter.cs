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

        /// <summary>
        /// The radio's options on Android, which the stand-in keeps
        /// </summary>
        public static class AndroidConfiguration
        {
            /// <summary>
            /// Gets or sets whether a connection reads the peripheral's services again
            /// </summary>
            public static bool RefreshServices { get; set; }

            /// <summary>
            /// Gets or sets whether the radio's operations run one after the other
            /// </summary>
            public static bool UseInternalSyncQueue { get; set; }
        }
    }
}
