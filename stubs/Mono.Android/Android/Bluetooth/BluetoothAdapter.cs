/*
 * Stand-in for Mono.Android (not served by any registry here): the Bluetooth radio.
 */
namespace Android.Bluetooth
{
    /// <summary>
    /// The device's Bluetooth radio, off until turned on.
    /// </summary>
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        #region Constructors

        private BluetoothAdapter()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// The device's radio.
        /// </summary>
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        public bool IsEnabled { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Turns the radio on.
        /// </summary>
        public bool Enable()
        {
            IsEnabled = true;
            return true;
        }

        #endregion
    }
}
