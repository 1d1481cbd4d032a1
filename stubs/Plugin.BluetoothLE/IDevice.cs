/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): a Bluetooth LE peripheral.
 */
using System;

namespace Plugin.BluetoothLE
{
    /// <summary>
    /// A Bluetooth LE peripheral
    /// </summary>
    public interface IDevice
    {
        /// <summary>
        /// Gets the advertised name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Gets the platform's own device object
        /// </summary>
        object NativeDevice { get; }

        /// <summary>
        /// Gets the state of the connection
        /// </summary>
        ConnectionStatus Status { get; }

        /// <summary>
        /// Gets the negotiated MTU in bytes
        /// </summary>
        int MtuSize { get; }

        /// <summary>
        /// Opens the connection
        /// </summary>
        void Connect();

        /// <summary>
        /// Closes the connection
        /// </summary>
        void CancelConnection();

        /// <summary>
        /// Gets a characteristic of a service, or null when the device has none such
        /// </summary>
        IGattCharacteristic GetKnownCharacteristic(Guid serviceUuid, Guid characteristicUuid);
    }
}
