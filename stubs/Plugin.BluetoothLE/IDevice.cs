/*
 * Stand-in for Plugin.BluetoothLE (not served by any registry here): a Bluetooth LE peripheral.
 */
namespace Plugin.BluetoothLE
{
    public interface IDevice
    {
    }
}
