/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): the phone's Bluetooth LE radio.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.BluetoothLE
{
    /// <summary>
    /// The phone's Bluetooth LE radio
    /// </summary>
    public interface IAdapter
    {
        /// <summary>
        /// Scans for peripherals: each advertisement heard is a result, until the subscription ends
        /// </summary>
        IObservable<IScanResult> Scan();

        /// <summary>
        /// Gets the peripherals that the phone is connected to
        /// </summary>
        Task<IEnumerable<IDevice>> GetConnectedDevices();
    }
}
