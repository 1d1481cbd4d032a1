/*
 * The home screen when no device is connected (ConnectionView): the user picks how to connect.
 * NFC: a tag brought to the phone gives its header, and the workspace loads from it (a protected
 * tag asks for its password first). Bluetooth: the phone scans for peripherals while the tab is
 * shown; picking one opens the link, asks the device's identity over Modbus and loads its workspace.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Rendarel.NFC.Events;
using Rendarel.Resources;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex;
using ObvaVex.Communication;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using Plugin.BluetoothLE;

namespace Rendarel.UI.ViewModels
{
    public class ConnectionViewModel : BaseMobileNavigableViewModel
    {
        #region Fields

        private bool isNoneSelected = true;
        private bool isNFCSelected;
        private bool isBLESelected;
        private bool showProgress;
        private string title;
        private BleDeviceAdapter selectedBLEDevice;
        private IDisposable bleScan;
        private ICommand cmdNFCPage;
        private ICommand cmdBLEPage;
        private ICommand selectedBleItemChangedCommand;

        #endregion

        #region Properties

        /// <summary>
        /// More than one way to connect: the tab bar shows
        /// </summary>
        public bool MultipleConnectionTypesSupported => MobileWorkspace.IsMultipleConnectionTypesSupported;

        public string Title
        {
            get => title;
            private set => SetProperty(ref title, value);
        }

        public bool IsNoneSelected
        {
            get => isNoneSelected;
            private set => SetProperty(ref isNoneSelected, value);
        }

        public bool IsNFCSelected
        {
            get => isNFCSelected;
            private set => SetProperty(ref isNFCSelected, value);
        }

        public bool IsBLESelected
        {
            get => isBLESelected;
            private set => SetProperty(ref isBLESelected, value);
        }

        /// <summary>
        /// A scan runs: the header's animation plays
        /// </summary>
        public bool ShowProgress
        {
            get => showProgress;
            private set
            {
                if (SetProperty(ref showProgress, value))
                    OnPropertyChanged(nameof(ProgressOpacity));
            }
        }

        public double ProgressOpacity => ShowProgress ? 1 : 0;

        public ObservableCollection<BleDeviceAdapter> DevicesBle { get; } = new ObservableCollection<BleDeviceAdapter>();

        public BleDeviceAdapter SelectedBLEDevice
        {
            get => selectedBLEDevice;
            set => SetProperty(ref selectedBLEDevice, value);
        }

        public bool ShowBleList => DevicesBle.Count > 0;

        public bool ShowBleIssueMessage => !ShowBleList;

        public string BleIssueMessage => RendarelStrings.NotConnected;

        public ICommand CmdNFCPage => cmdNFCPage ?? (cmdNFCPage = new DelegateCommand(ShowNFCPage));

        public ICommand CmdBLEPage => cmdBLEPage ?? (cmdBLEPage = new DelegateCommand(ShowBLEPage));

        public ICommand SelectedBleItemChangedCommand => selectedBleItemChangedCommand ?? (selectedBleItemChangedCommand = new DelegateCommand(ExecuteConnectBle));

        public ICommand SelectedWifiItemChangedCommand { get; }

        #endregion

        #region Constructors

        public ConnectionViewModel()
        {
            PageTitle = RendarelStrings.Connect;
            DevicesBle.CollectionChanged += (sender, e) =>
            {
                OnPropertyChanged(nameof(ShowBleList));
                OnPropertyChanged(nameof(ShowBleIssueMessage));
            };
        }

        #endregion

        #region Methods

        public override void Initialize()
        {
            base.Initialize();
            NFCManager.NfcReadHeaderCompleted += NFCManager_NfcReadHeaderCompleted;
            NFCManager.NfcAuthRequired += NFCManager_NfcAuthRequired;
            if (IsBLESelected)
                StartBleScan();
        }

        public override void Release()
        {
            NFCManager.NfcReadHeaderCompleted -= NFCManager_NfcReadHeaderCompleted;
            NFCManager.NfcAuthRequired -= NFCManager_NfcAuthRequired;
            StopBleScan();
            base.Release();
        }

        private void SelectPage(bool nfc, bool ble, string pageTitle)
        {
            IsNoneSelected = false;
            IsNFCSelected = nfc;
            IsBLESelected = ble;
            Title = pageTitle;
        }

        private void ShowNFCPage()
        {
            StopBleScan();
            SelectPage(true, false, RendarelStrings.ApproachNFCToRead);
            NFCManager.Enable();
            NFCManager.ReadHeaderAndCacheDataRequest();
        }

        private void ShowBLEPage()
        {
            NFCManager.ClearPendingRequest();
            SelectPage(false, true, RendarelStrings.Bluetooth);
            IoC.Instance.Resolve<IBluetootService>().Enable();
            StartBleScan();
        }

        private void StartBleScan()
        {
            if (bleScan != null)
                return;
            DispatcherService.ExecuteOnUiThread(() => DevicesBle.Clear());
            ShowProgress = true;
            bleScan = CrossBleAdapter.Current.Scan().Subscribe(result => DispatcherService.ExecuteOnUiThread(() =>
            {
                var known = DevicesBle.FirstOrDefault(item => item.Device == result.Device);
                if (known != null)
                    known.Update(result);
                else
                    DevicesBle.Add(new BleDeviceAdapter(result));
            }));
        }

        private void StopBleScan()
        {
            bleScan?.Dispose();
            bleScan = null;
            ShowProgress = false;
        }

        private void ExecuteConnectBle()
        {
            var device = SelectedBLEDevice;
            if (device == null)
                return;
            StopBleScan();
            TaskUtils.DoAction(() =>
            {
                var channel = new CommChannelBluetoothLE(device.Device);
                if (channel.Connect() != Err.Success)
                {
                    DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.ConnectionLost, DialogMessageType.Error));
                    StartBleScan();
                    return;
                }
                var slaveIDResponse = MobileWorkspace.GetReportSlaveID(channel, device.AdvertisementData?.LocalName, null);
                if (slaveIDResponse == null)
                {
                    channel.Disconnect();
                    StartBleScan();
                    return;
                }
                MobileWorkspace.LoadWorkspaceModbus(channel, false, true, slaveIDResponse);
            }, nameof(ExecuteConnectBle));
        }

        private void NFCManager_NfcReadHeaderCompleted(object sender, NFCHeaderEventArg e)
        {
            if (IsNFCSelected)
                TaskUtils.DoAction(() => MobileWorkspace.LoadWorkspaceNFC(e.NfcHeader), nameof(NFCManager_NfcReadHeaderCompleted));
        }

        private void NFCManager_NfcAuthRequired(object sender, EventArgs e)
        {
            IoC.Instance.Resolve<NFCPasswordCheckViewModel>().Appear();
        }

        #endregion
    }
}
