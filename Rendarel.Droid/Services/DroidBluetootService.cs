/*
 * Turns on the device's default Bluetooth adapter, and does nothing when the device has none.
 */
using Android.Bluetooth;
using Rendarel.Services.Contracts;

namespace Rendarel.Droid.Services
{
    public class DroidBluetootService : IBluetootService
    {
        public void Enable()
        {
            BluetoothAdapter.DefaultAdapter?.Enable();
        }
    }
}
