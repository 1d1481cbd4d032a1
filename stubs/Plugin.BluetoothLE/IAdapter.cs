/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): the phone's Bluetooth LE radio.
 */
using System;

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
    }
}
