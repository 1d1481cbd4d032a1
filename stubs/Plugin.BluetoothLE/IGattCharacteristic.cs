/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): a GATT characteristic.
 */
using System;

namespace Plugin.BluetoothLE
{
    /// <summary>
    /// A GATT characteristic of a peripheral
    /// </summary>
    public interface IGattCharacteristic
    {
        /// <summary>
        /// Raised with the value that the peripheral notifies
        /// </summary>
        event EventHandler<byte[]> NotificationReceived;

        /// <summary>
        /// Gets the characteristic's id
        /// </summary>
        Guid Uuid { get; }

        /// <summary>
        /// Writes a value (at most MTU - 3 bytes)
        /// </summary>
        void Write(byte[] value);

        /// <summary>
        /// Reads the value
        /// </summary>
        byte[] Read();
    }
}
