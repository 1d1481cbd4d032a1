/*
 * The home screen when no device is connected (ConnectionView): the user picks how to connect.
 * NFC: a tag brought to the phone gives its header, and the workspace loads from it (MobileWorkspace
 * loads it on each header read; a protected tag asks for its password first). Bluetooth: the phone scans for peripherals while the tab is
 * shown; picking one opens the link, asks the device's identity over Modbus and loads its workspace.
 * Wi-Fi: the controllers on the phone's network are found by mDNS while the tab is shown; picking one
 * loads it by what it offers: Modbus TCP (a Wi-Fi gateway), a cpCO web server or a Pgdx display.
 * Remote: after the Armilla sign-in the user picks a plant and one of its devices, whose metrics load
 * as the workspace's parameters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Applica.CpcoWeb;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Rendarel.Armilla;
using Rendarel.Pgdx;
using Rendarel.Resources;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex;
using ObvaVex.Communication;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using Plugin.BluetoothLE;
using Tmds.MDns;
using ArmillaDevice = Rendarel.Armilla.Device;

namespace Rendarel.UI.ViewModels
{
    /// <summary>
    /// Tab selection, discovery and connection work in a loop: each Show…Page method calls
    /// SelectPage to reset the tab flags, then starts the discovery that the tab needs. The
    /// discovery is a Bluetooth scan in bleScan or an mDNS browse in serviceBrowser, and each fills
    /// its collection only through DispatcherService on the UI thread. Picking an entry stops that
    /// discovery and hands the connection to TaskUtils.DoAction, and the failure paths pass
    /// StartBleScan or StartBrowse as the restart callback so that the list comes back. Initialize
    /// and Release must come in pairs: Initialize resumes the discovery of the tab already shown
    /// and subscribes to NFC password requests, and Release undoes both. The remote tab is a small
    /// state machine on chosenPlant and chosenDevice, which ButtonText and ExecuteRemoteConnect
    /// both read.
    /// </summary>
    public class ConnectionViewModel : BaseMobileNavigableViewModel
    {
        #region Fields

        /// <summary>
        /// mDNS service types: ExecuteConnectWifi compares an announcement's Type with these to
        /// pick the loader, and StartBrowse asks only for those the workspace supports.
        /// </summary>
        private const string ModbusServiceType = "_modbus._tcp";
        private const string CpcoWebServiceType = "_cpcoweb._tcp";
        private const string PgdxServiceType = "_pgdx._tcp";
        /// <summary>
        /// Starts true so that no tab shows until the user picks one; SelectPage clears it, and
        /// nothing in this class sets it back.
        /// </summary>
        private bool isNoneSelected = true;
        private bool isNFCSelected;
        private bool isBLESelected;
        private bool showProgress;
        private string title;
        private BleDeviceAdapter selectedBLEDevice;
        /// <summary>
        /// The running scan subscription; non-null means a scan is running, and StartBleScan relies
        /// on that to start at most one.
        /// </summary>
        private IDisposable bleScan;
        private ICommand cmdNFCPage;
        private ICommand cmdBLEPage;
        private ICommand selectedBleItemChangedCommand;
        private bool isWIFISelected;
        private bool isRemoteSelected;
        private bool isRemoteLoginSelected;
        private bool isRemoteNextSelected;
        private ServiceAnnouncement selectedWifiDevice;
        /// <summary>
        /// The running mDNS browser; non-null means browsing, which StartBrowse and StopBrowse use
        /// as their guard.
        /// </summary>
        private ServiceBrowser serviceBrowser;
        private string tenant;
        private string userName;
        private string password;
        /// <summary>
        /// Start as empty arrays so that Choose and ShowRemoteOptions never work on null, even
        /// before any Armilla request.
        /// </summary>
        private Plant[] plants = new Plant[0];
        private ArmillaDevice[] devices = new ArmillaDevice[0];
        /// <summary>
        /// Both null means the plant step comes next, only a plant means the device step, and both
        /// set means the next tap loads the workspace.
        /// </summary>
        private Plant chosenPlant;
        private ArmillaDevice chosenDevice;
        /// <summary>
        /// The two rows of Options; Choose writes the picked label into their Value, or null when
        /// nothing is picked.
        /// </summary>
        private readonly OptionAdapter plantOption = new OptionAdapter("plant", RendarelStrings.Plant, null);
        private readonly OptionAdapter deviceOption = new OptionAdapter("device", RendarelStrings.Device, null);
        private ICommand cmdWIFIPage;
        private ICommand cmdRemotePage;
        private ICommand selectedWifiItemChangedCommand;
        private ICommand loginCommand;
        private ICommand connectCommand;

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
                // ProgressOpacity is computed from ShowProgress, so its change is raised here, and
                // only when SetProperty reports a real change.
                if (SetProperty(ref showProgress, value))
                    OnPropertyChanged(nameof(ProgressOpacity));
            }
        }

        /// <summary>
        /// The animation is either fully shown or fully transparent.
        /// </summary>
        public double ProgressOpacity => ShowProgress ? 1 : 0;

        public ObservableCollection<BleDeviceAdapter> DevicesBle { get; } = new ObservableCollection<BleDeviceAdapter>();

        public BleDeviceAdapter SelectedBLEDevice
        {
            get => selectedBLEDevice;
            set => SetProperty(ref selectedBLEDevice, value);
        }

        /// <summary>
        /// Computed from the count; the constructor's CollectionChanged handler raises this and
        /// ShowBleIssueMessage on each add, remove or clear.
        /// </summary>
        public bool ShowBleList => DevicesBle.Count > 0;

        public bool ShowBleIssueMessage => !ShowBleList;

        public string BleIssueMessage => RendarelStrings.NotConnected;

        public ICommand CmdNFCPage => cmdNFCPage ?? (cmdNFCPage = new DelegateCommand(ShowNFCPage));

        public ICommand CmdBLEPage => cmdBLEPage ?? (cmdBLEPage = new DelegateCommand(ShowBLEPage));

        public ICommand SelectedBleItemChangedCommand => selectedBleItemChangedCommand ?? (selectedBleItemChangedCommand = new DelegateCommand(ExecuteConnectBle));

        public bool IsWIFISelected
        {
            get => isWIFISelected;
            private set => SetProperty(ref isWIFISelected, value);
        }

        /// <summary>
        /// The controllers found on the phone's network
        /// </summary>
        public ObservableCollection<ServiceAnnouncement> Networks { get; } = new ObservableCollection<ServiceAnnouncement>();

        public ServiceAnnouncement SelectedWifiDevice
        {
            get => selectedWifiDevice;
            set => SetProperty(ref selectedWifiDevice, value);
        }

        public bool ShowNetworksList => Networks.Count > 0;

        public bool ShowNetworkIssueMessage => !ShowNetworksList;

        public string NetworkIssueMessage => RendarelStrings.NotConnected;

        public ICommand CmdWIFIPage => cmdWIFIPage ?? (cmdWIFIPage = new DelegateCommand(ShowWIFIPage));

        public ICommand SelectedWifiItemChangedCommand => selectedWifiItemChangedCommand ?? (selectedWifiItemChangedCommand = new DelegateCommand(ExecuteConnectWifi));

        public bool IsRemoteSelected
        {
            get => isRemoteSelected;
            private set => SetProperty(ref isRemoteSelected, value);
        }

        /// <summary>
        /// The remote tab asks the Armilla sign-in
        /// </summary>
        public bool IsRemoteLoginSelected
        {
            get => isRemoteLoginSelected;
            private set => SetProperty(ref isRemoteLoginSelected, value);
        }

        /// <summary>
        /// The remote tab asks the plant and the device
        /// </summary>
        public bool IsRemoteNextSelected
        {
            get => isRemoteNextSelected;
            private set => SetProperty(ref isRemoteNextSelected, value);
        }

        public string Tenant
        {
            get => tenant;
            // Tenant and user name are trimmed on set, while the password is kept exactly as
            // typed.
            set => SetProperty(ref tenant, value?.Trim());
        }

        public string TenantPlaceHolder => RendarelStrings.Tenant;

        public string UserName
        {
            get => userName;
            set => SetProperty(ref userName, value?.Trim());
        }

        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        /// <summary>
        /// The plant and the device chosen
        /// </summary>
        public ObservableCollection<OptionAdapter> Options { get; }

        /// <summary>
        /// Next while a plant or a device is still to choose, then Connect
        /// </summary>
        public string ButtonText => chosenPlant == null || chosenDevice == null ? RendarelStrings.Next : RendarelStrings.Connect;

        public ICommand CmdRemotePage => cmdRemotePage ?? (cmdRemotePage = new DelegateCommand(ShowRemotePage));

        public ICommand Login => loginCommand ?? (loginCommand = new DelegateCommand(ExecuteLogin));

        public ICommand Connect => connectCommand ?? (connectCommand = new DelegateCommand(ExecuteRemoteConnect));

        #endregion

        #region Constructors

        public ConnectionViewModel()
        {
            PageTitle = RendarelStrings.Connect;
            // The list and message flags are computed, so nothing else would announce them when
            // scan results arrive or the list is cleared.
            DevicesBle.CollectionChanged += (sender, e) =>
            {
                OnPropertyChanged(nameof(ShowBleList));
                OnPropertyChanged(nameof(ShowBleIssueMessage));
            };
            Networks.CollectionChanged += (sender, e) =>
            {
                OnPropertyChanged(nameof(ShowNetworksList));
                OnPropertyChanged(nameof(ShowNetworkIssueMessage));
            };
            // Options always holds these same two adapters; only their Value changes.
            Options = new ObservableCollection<OptionAdapter> { plantOption, deviceOption };
        }

        #endregion

        #region Methods

        /// <summary>
        /// Resumes the discovery of the tab already shown when the page comes back, since Release
        /// stopped it.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Release removes this handler; an Initialize without its Release would add it twice
            // and open the password view twice.
            NFCManager.NfcAuthRequired += NFCManager_NfcAuthRequired;
            if (IsBLESelected)
                StartBleScan();
            if (IsWIFISelected)
                StartBrowse();
        }

        /// <summary>
        /// Stops both discoveries so that nothing keeps adding to DevicesBle or Networks after the
        /// page is gone.
        /// </summary>
        public override void Release()
        {
            NFCManager.NfcAuthRequired -= NFCManager_NfcAuthRequired;
            StopBleScan();
            StopBrowse();
            base.Release();
        }

        /// <summary>
        /// Stops only the mDNS browse; the callers that leave the Bluetooth tab stop the scan
        /// themselves. Both remote steps are cleared, and ShowRemotePage then decides which one to
        /// show.
        /// </summary>
        private void SelectPage(bool nfc, bool ble, bool wifi, bool remote, string pageTitle)
        {
            StopBrowse();
            IsNoneSelected = false;
            IsNFCSelected = nfc;
            IsBLESelected = ble;
            IsWIFISelected = wifi;
            IsRemoteSelected = remote;
            IsRemoteLoginSelected = false;
            IsRemoteNextSelected = false;
            Title = pageTitle;
        }

        private void ShowNFCPage()
        {
            StopBleScan();
            SelectPage(true, false, false, false, RendarelStrings.ApproachNFCToRead);
            // The radio is enabled before pausing is lifted, so that the header read below can
            // find a tag already in the field.
            NFCManager.Enable();
            NFCManager.IsPaused = false; // a tag brought to the phone now is read
            // a tag already in the field is read at once, and its workspace loads with its dialogs: not on the UI thread
            TaskUtils.DoAction(NFCManager.ReadHeaderAndCacheDataRequest, nameof(ShowNFCPage));
        }

        private void ShowBLEPage()
        {
            // Drops any NFC request still pending before the tab changes.
            NFCManager.ClearPendingRequest();
            SelectPage(false, true, false, false, RendarelStrings.Bluetooth);
            IoC.Instance.Resolve<IBluetootService>().Enable();
            // Runs after SelectPage, whose StopBrowse may clear ShowProgress, so the scan's
            // progress animation stays on.
            StartBleScan();
        }

        private void StartBleScan()
        {
            // Initialize and the restart callbacks can call this while a scan runs; a second
            // subscription would add each device twice.
            if (bleScan != null)
                return;
            // Each scan starts from an empty list, so devices no longer advertising drop out.
            DispatcherService.ExecuteOnUiThread(() => DevicesBle.Clear());
            ShowProgress = true;
            // Results arrive off the UI thread and are handled on it; a peripheral advertising
            // three times gives one row, added once and updated twice, because rows are matched by
            // their Device.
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
            // Works with no scan running, and ShowProgress is cleared either way.
            bleScan?.Dispose();
            bleScan = null;
            ShowProgress = false;
        }

        private void ExecuteConnectBle()
        {
            // Reads the selection once, so a later change of SelectedBLEDevice does not affect
            // this connection.
            var device = SelectedBLEDevice;
            if (device == null)
                return;
            StopBleScan();
            // Uses the delay for Bluetooth only, and passes a local name that is null when the
            // advertisement has none. StartBleScan runs after a failure, so the list refills.
            TaskUtils.DoAction(() => ConnectModbus(new CommChannelBluetoothLE(device.Device), device.AdvertisementData?.LocalName, true, StartBleScan),
                nameof(ExecuteConnectBle));
        }

        /// <summary>
        /// Opens the link, asks the device's identity over Modbus and loads its workspace; on a failure <paramref name="restart"/> runs (a Bluetooth device that gives no identity is left to LoadWorkspaceModbus, which reports it)
        /// </summary>
        private void ConnectModbus(ICommChannel channel, string name, bool useDelay, Action restart)
        {
            // Any code other than Err.Success shows the lost connection and then runs the restart
            // callback.
            if (channel.Connect() != Err.Success)
            {
                ShowError(RendarelStrings.ConnectionLost, restart);
                return;
            }
            var slaveIDResponse = MobileWorkspace.GetReportSlaveID(channel, name, null);
            // Over TCP a device with no identity is disconnected and discovery restarts with no
            // message shown; over Bluetooth loading goes on with a null identity.
            if (slaveIDResponse == null && !(channel is CommChannelBluetoothLE))
            {
                channel.Disconnect();
                restart();
                return;
            }
            MobileWorkspace.LoadWorkspaceModbus(channel, false, useDelay, slaveIDResponse);
        }

        /// <summary>
        /// The message is shown before restart runs; the remote load passes null, so nothing
        /// restarts there.
        /// </summary>
        private void ShowError(string message, Action restart)
        {
            DialogService.ShowMessage(new DialogMessageSettings(message, DialogMessageType.Error));
            restart?.Invoke();
        }

        private void ShowWIFIPage()
        {
            StopBleScan();
            NFCManager.ClearPendingRequest();
            SelectPage(false, false, true, false, "WIFI");
            // Browsing starts whatever EnsureWifi returns.
            IoC.Instance.Resolve<IWifiService>().EnsureWifi();
            StartBrowse();
        }

        private void StartBrowse()
        {
            // Same guard as the Bluetooth scan: at most one browser at a time.
            if (serviceBrowser != null)
                return;
            DispatcherService.ExecuteOnUiThread(() => Networks.Clear());
            ShowProgress = true;
            serviceBrowser = new ServiceBrowser();
            // Announcements arrive off the UI thread and are added to or removed from Networks on
            // it, so the list tracks what is on the network.
            serviceBrowser.ServiceAdded += (sender, e) => DispatcherService.ExecuteOnUiThread(() => Networks.Add(e.Announcement));
            serviceBrowser.ServiceRemoved += (sender, e) => DispatcherService.ExecuteOnUiThread(() => Networks.Remove(e.Announcement));
            // Unsupported types become null and are filtered out; with only cpCO supported, the
            // browse asks for "_cpcoweb._tcp" alone.
            serviceBrowser.StartBrowse(new[]
            {
                MobileWorkspace.IsWifiGtwDeviceSupported ? ModbusServiceType : null,
                MobileWorkspace.IsCpcoDeviceSupported ? CpcoWebServiceType : null,
                MobileWorkspace.IsPgdxDeviceSupported ? PgdxServiceType : null
            }.Where(type => type != null));
        }

        private void StopBrowse()
        {
            // With no browser this returns early and leaves ShowProgress untouched, which a
            // running Bluetooth scan may still be using.
            if (serviceBrowser == null)
                return;
            serviceBrowser.StopBrowse();
            serviceBrowser = null;
            ShowProgress = false;
        }

        private void ExecuteConnectWifi()
        {
            var host = SelectedWifiDevice;
            if (host == null)
                return;
            StopBrowse();
            TaskUtils.DoAction(() =>
            {
                // Logs the type, then the host name, then each TXT record of the chosen
                // announcement.
                MobileWorkspace.LogServiceConnection(new[] { host.Type, host.Hostname }.Concat(host.Txt).ToArray());
                var address = host.Addresses.FirstOrDefault()?.ToString() ?? host.Hostname;
                // The browse asks for only three types, so the last branch handles Pgdx
                // announcements.
                if (host.Type == ModbusServiceType)
                    ConnectModbus(new CommChannelTcp(address, host.Port), host.Hostname, false, StartBrowse);
                else if (host.Type == CpcoWebServiceType)
                    LoadCpcoWeb(host, address + ":" + host.Port);
                else
                    LoadPgdx(host, address + ":" + host.Port);
            }, nameof(ExecuteConnectWifi));
        }

        /// <summary>
        /// Gets the value of a TXT record ("key=value") of the host, or null
        /// </summary>
        private static string Txt(ServiceAnnouncement host, string key) => host.Txt.FirstOrDefault(record => record.StartsWith(key + "="))?.Substring(key.Length + 1);

        /// <summary>
        /// Loads the workspace of a cpCO controller from all the variables that its web server holds
        /// </summary>
        private void LoadCpcoWeb(ServiceAnnouncement host, string ip)
        {
            // Blocks until the names are read; a null list shows an error, and browsing starts
            // again.
            var names = new CpcoWebManager(ip).ReadVariableNames().Result;
            if (names == null)
            {
                ShowError(RendarelStrings.UnableToLoadWorkspace, StartBrowse);
                return;
            }
            // A TXT key that the host does not announce reaches the loader as null.
            MobileWorkspace.LoadWorkspaceCpcoWeb(Txt(host, "OemId"), Txt(host, "ProjectGUID"), Txt(host, "ProjectVersion"), Txt(host, "MachineCode"), names, ip, host.Txt);
        }

        /// <summary>
        /// Signs in to a Pgdx display as its default user and loads the workspace from the tags of its group
        /// </summary>
        private void LoadPgdx(ServiceAnnouncement host, string ip)
        {
            string token;
            // The response body is the token only on HTTP 200; any other status leaves the token
            // null.
            using (var response = PgdxApi.GetToken(ip).Result)
                token = response.StatusCode == HttpStatusCode.OK ? response.Content.ReadAsStringAsync().Result : null;
            JToken tags = null;
            // Metadata is asked only with a token, and the tags come from the first entry of "gs";
            // a missing "gs", empty array or missing "tgs" leaves tags null.
            if (token != null)
                using (var response = PgdxApi.GetParametersMetadata(ip, token).Result)
                    if (response.StatusCode == HttpStatusCode.OK)
                        tags = JObject.Parse(response.Content.ReadAsStringAsync().Result)["gs"]?.FirstOrDefault()?["tgs"];
            if (tags == null)
            {
                // A missing token means the sign-in failed; a token without tags means the
                // workspace could not load.
                ShowError(token == null ? RendarelStrings.LoginFail : RendarelStrings.UnableToLoadWorkspace, StartBrowse);
                return;
            }
            // The tag type is parsed ignoring case, and an unknown type becomes STRING. Only an
            // access mode containing an upper-case "W" is writable: "RW" is writable, while "R",
            // "rw" or no access mode is read-only.
            var parametersInfo = tags.Select(tag => new ParameterInfo
            {
                Name = (string)tag["name"],
                DataKind = Enum.TryParse((string)tag["type"], true, out DataKind kind) ? kind : DataKind.STRING,
                ReadOnly = !((string)tag["accessMode"] ?? string.Empty).Contains("W")
            }).ToArray();
            // One language named "default" carries each tag's comment as its text, or an empty
            // text when there is none.
            var language = new LanguageData { Name = "default", Values = tags.Select(tag => new LanguageValue((string)tag["name"], (string)tag["comment"] ?? string.Empty)).ToArray() };
            // The device name is set before loading, so the load already has it.
            MobileWorkspace.PgdxDeviceName = host.Hostname;
            MobileWorkspace.LoadWorkspacePgdx(Txt(host, "OemId"), Txt(host, "ProjectGUID"), Txt(host, "ProjectVersion"), Txt(host, "MachineCode"),
                parametersInfo, new[] { language }, token, ip);
        }

        private void ShowRemotePage()
        {
            StopBleScan();
            NFCManager.ClearPendingRequest();
            SelectPage(false, false, false, true, RendarelStrings.Remote);
            TaskUtils.DoAction(() =>
            {
                // Without a stored token the sign-in form shows; otherwise the plant list loads at
                // once.
                if (string.IsNullOrWhiteSpace(MobileWorkspace.GetToken()))
                    IsRemoteLoginSelected = true;
                else
                    ShowRemoteOptions();
            }, nameof(ShowRemotePage));
        }

        /// <summary>
        /// Signs in to Armilla as ArmillaViewModel does, then shows the plant and device choice
        /// </summary>
        private void ExecuteLogin()
        {
            TaskUtils.DoAction(() =>
            {
                // All three fields must hold more than white space; the message returns before any
                // request is made.
                if (string.IsNullOrWhiteSpace(Tenant) || string.IsNullOrWhiteSpace(UserName) || string.IsNullOrWhiteSpace(Password))
                {
                    DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.FillAllFields, DialogMessageType.Error));
                    return;
                }
                LoadingService.ExecuteOperation(new LoadingOperation(null, RendarelStrings.CheckingAuth), () =>
                {
                    // An empty or white-space result from the sign-in counts as failure.
                    if (string.IsNullOrWhiteSpace(MobileWorkspace.ArmillaLogin(RegistryService, Tenant, UserName, Password)))
                        DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.LoginFail, DialogMessageType.Error));
                    else
                        ShowRemoteOptions();
                });
            }, nameof(ExecuteLogin));
        }

        private void ShowRemoteOptions()
        {
            // A failed request gives no plants. Both choices are reset, so the steps restart from
            // the plant even after an earlier pick.
            plants = ReadResources<Plant>(ArmillaAPI.GetTeraPlants(MobileWorkspace.GetToken(), MobileWorkspace.GetTenant()));
            chosenPlant = null;
            chosenDevice = null;
            plantOption.Value = null;
            deviceOption.Value = null;
            // ButtonText is computed from the choices, so its change has to be raised here.
            OnPropertyChanged(nameof(ButtonText));
            IsRemoteLoginSelected = false;
            IsRemoteNextSelected = true;
        }

        /// <summary>
        /// Asks the plant, then the device, then loads the device's workspace
        /// </summary>
        private void ExecuteRemoteConnect()
        {
            // Each tap moves one step: the first picks the plant and loads its devices, the second
            // picks the device, and the third loads. A cancelled pick leaves its choice null, so
            // the same step is asked again.
            TaskUtils.DoAction(() =>
            {
                // The token and tenant are read once per tap and used for every request of that
                // step.
                string token = MobileWorkspace.GetToken(), tenant = MobileWorkspace.GetTenant();
                if (chosenPlant == null)
                {
                    chosenPlant = Choose(plantOption, plants, item => Describe(item.Descriptions, item.ID));
                    devices = chosenPlant == null ? new ArmillaDevice[0] : ReadResources<ArmillaDevice>(ArmillaAPI.GetDevices(token, tenant, chosenPlant.ID));
                }
                else if (chosenDevice == null)
                    chosenDevice = Choose(deviceOption, devices, item => Describe(item.Descriptions, item.ID));
                else
                    LoadArmilla(token, tenant);
                OnPropertyChanged(nameof(ButtonText));
            }, nameof(ExecuteRemoteConnect));
        }

        /// <summary>
        /// Gets the resources of an Armilla list, none when the request fails
        /// </summary>
        private static T[] ReadResources<T>(Task<HttpResponseMessage> request)
        {
            // Blocks on the request and disposes the response; any status other than 200 gives an
            // empty array.
            using (var response = request.Result)
                return response.StatusCode == HttpStatusCode.OK
                    ? JsonConvert.DeserializeObject<CustomResponse<T>>(response.Content.ReadAsStringAsync().Result).Resources
                    : new T[0];
        }

        /// <summary>
        /// Gets the description in the app's language, else the id
        /// </summary>
        private static string Describe(Dictionary<string, string> descriptions, string id)
            => descriptions != null && descriptions.TryGetValue(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName, out var text) ? text : id;

        /// <summary>
        /// Lets the user pick one of <paramref name="items"/> and shows it on <paramref name="option"/>; null when none is picked
        /// </summary>
        private T Choose<T>(OptionAdapter option, T[] items, Func<T, string> label) where T : class
        {
            // Labels keep the order of items, so an index found among the labels also indexes
            // items.
            var labels = items.Select(label).ToList();
            var selected = DialogService.SelectInput(new DialogInputSettings(option.Name, labels, true, null));
            // Exactly one selection is needed. Matching is by label text, so of two plants both
            // labelled "Main" the first is returned whichever one is picked.
            var index = selected?.Length == 1 ? labels.IndexOf(selected[0]) : -1;
            option.Value = index < 0 ? null : labels[index];
            return index < 0 ? null : items[index];
        }

        /// <summary>
        /// Loads the chosen device's workspace from its main model and its metrics (their kinds, limits, units and descriptions)
        /// </summary>
        private void LoadArmilla(string token, string tenant)
        {
            // Prefers the model marked main, else the first one listed.
            var models = ReadResources<Model>(ArmillaAPI.GetModels(token, tenant, chosenPlant.ID, chosenDevice.ID));
            var model = models.FirstOrDefault(item => item.IsMain) ?? models.FirstOrDefault();
            var metrics = ReadResources<Metric>(ArmillaAPI.GetMetrics(token, tenant, chosenPlant.ID, chosenDevice.ID)).Where(metric => !metric.IsDeprecated).ToArray();
            // No model, or no metric left after dropping the deprecated ones, ends with an error
            // and no restart.
            if (model == null || metrics.Length == 0)
            {
                ShowError(RendarelStrings.UnableToLoadWorkspace, null);
                return;
            }
            // Alarms become BOOL, metrics with decimals become REAL and the rest become DINT:
            // Decimals 1 gives REAL, Decimals 0 gives DINT. Limits are written in invariant
            // culture, and a missing limit is empty.
            var parametersInfo = metrics.Select(metric => new ParameterInfo
            {
                Name = metric.ID,
                DataKind = metric.IsAlarm ? DataKind.BOOL : metric.Decimals > 0 ? DataKind.REAL : DataKind.DINT,
                ReadOnly = metric.ReadOnly,
                Min = metric.Min?.ToString(CultureInfo.InvariantCulture) ?? string.Empty,
                Max = metric.Max?.ToString(CultureInfo.InvariantCulture) ?? string.Empty,
                UomSymbol = metric.UM,
                Attributes = metric.IsAlarm ? (uint)ParameterAttributes.Alarm : 0
            }).ToArray();
            // One language per distinct description key, each holding only the metrics described
            // in it: metrics A with en and it, and B with en, give "en" holding A and B and "it"
            // holding A.
            var languages = metrics.SelectMany(metric => metric.Descriptions?.Keys ?? Enumerable.Empty<string>()).Distinct().Select(language => new LanguageData
            {
                Name = language,
                Values = metrics.Where(metric => metric.Descriptions?.ContainsKey(language) == true)
                    .Select(metric => new LanguageValue(metric.ID, metric.Descriptions[language])).ToArray()
            }).ToArray();
            // The content credentials come from the registry and stay null when they are not
            // stored.
            RegistryService.TryGetValue("ContentUser", out string contentUser, (string)null);
            RegistryService.TryGetValue("ContentPassword", out string contentPassword, (string)null);
            MobileWorkspace.LoadWorkspaceArmilla(chosenDevice.OemId, model.ID, model.Code, chosenDevice.MachineCode, parametersInfo, languages,
                token, tenant, contentUser, contentPassword, chosenPlant.ID, chosenDevice.ID);
        }

        private void NFCManager_NfcAuthRequired(object sender, EventArgs e)
        {
            // A tag that needs a password opens the password check view; this handler is attached
            // only between Initialize and Release.
            IoC.Instance.Resolve<NFCPasswordCheckViewModel>().Appear();
        }

        #endregion
    }
}
