/*
 * Row of the Bluetooth device list of the connection screen: a peripheral heard in the scan, with
 * its advertised name and its last signal strength.
 */
using ObvaVex.Components.Entities;
using Plugin.BluetoothLE;

namespace Rendarel.ViewModels.DataModel
{
    public class BleDeviceAdapter : NotificableEntity
    {
        #region [Private Properties]

        private int rssi;

        #endregion

        #region [Public Properties]

        public IDevice Device { get; }

        public IAdvertisementData AdvertisementData { get; private set; }

        /// <summary>
        /// The signal strength in dBm of the last advertisement heard
        /// </summary>
        public int Rssi
        {
            get => rssi;
            private set
            {
                if (SetProperty(ref rssi, value))
                    OnPropertyChanged(nameof(ShowDevice));
            }
        }

        /// <summary>
        /// The signal icon shows once a signal strength has been heard (below 0 dBm)
        /// </summary>
        public bool ShowDevice => Rssi < 0;

        #endregion

        #region [Constructors]

        public BleDeviceAdapter(IScanResult result)
        {
            Device = result.Device;
            Update(result);
        }

        #endregion

        #region [Public Methods]

        /// <summary>
        /// Takes the advertisement and the signal strength of a newer scan result of the device
        /// </summary>
        public void Update(IScanResult result)
        {
            AdvertisementData = result.AdvertisementData;
            OnPropertyChanged(nameof(AdvertisementData));
            Rssi = result.Rssi;
        }

        #endregion
    }
}
