/*
 * Stand-in for Mono.Android (not served by any registry here): a remote Bluetooth device.
 */
namespace Android.Bluetooth
{
    /// <summary>
    /// A remote Bluetooth device, known by its hardware address.
    /// </summary>
    public class BluetoothDevice : Java.Lang.Object
    {
        public BluetoothDevice(string address)
        {
            Address = address;
        }

        /// <summary>
        /// The hardware address, such as 00:11:22:AA:BB:CC.
        /// </summary>
        public string Address { get; }
    }
}
