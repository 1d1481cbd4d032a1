/*
 * Returns the Bluetooth hardware address of a BLE device by reading its native Android
 * BluetoothDevice.
 */
using Android.Bluetooth;
using ObvaVex.Mobile.Contracts;
using Plugin.BluetoothLE;

namespace ObvaVex.Mobile.Utils
{
    public class DroidBleHelper : IBleHelper
    {
        public string GetAddress(IDevice device)
        {
            return (device.NativeDevice as BluetoothDevice).Address;
        }
    }
}
