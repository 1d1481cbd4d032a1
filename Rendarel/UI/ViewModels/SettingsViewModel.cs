/*
 * Builds two lists of clickable rows for a settings screen: application rows and, when a device is
 * connected, device rows. RefreshSettings fills both lists from registry values, then starts a
 * background loading operation that checks the remote user's roles and posts extra rows to the UI
 * thread. Each row is a SettingAdapter whose click action either opens another view model or shows
 * a selection dialog and writes the chosen value back to the registry. Picking a new language
 * applies it, re-reads row names and the page title, and rebuilds both lists through
 * RefreshSettings. Two tab commands switch which list is flagged as selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Windows.Input;
using Acr.Settings;
using Rendarel.Armilla;
using ObvaVex.Components.Services;
using Newtonsoft.Json;
using Rendarel.Resources;
using Rendarel.Services;
using Rendarel.Utils;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Commands;
using ObvaVex.Targeting.Resources;
using Xamarin.Essentials;
using ObvaVex;

namespace Rendarel.UI.ViewModels
{
    public class SettingsViewModel : BaseMobileNavigableViewModel
    {
        /// <summary>
        /// One settings row. The name comes from a delegate, so Name is recomputed on every read,
        /// and raising PropertyChanged for Name makes bindings fetch new text after the language
        /// changes.
        /// </summary>
        public class SettingAdapter : ObvaVex.Components.ViewModels.BaseViewModel
        {
            public string Name => nameFunc.Invoke();
            public string Value
            {
                // Masking keeps the length but not the content. For example, a stored "abc" reads
                // as "***" and null reads as an empty string. The setter always stores the raw
                // value.
                get => hideValue ? new string('*', value?.Length ?? 0) : value;
                set => this.SetProperty(ref this.value, value);
            }
            public Action<SettingAdapter> OnClick { get; private set; }
            /// <summary>
            /// Fixed-name overload: the name is wrapped in a closure that always returns the same
            /// string.
            /// </summary>
            public SettingAdapter(string name, string value, Action<SettingAdapter> onClick, bool hideValue = false)
                : this(() => name, value, onClick, hideValue) { }
            public SettingAdapter(Func<string> nameFunc, string value, Action<SettingAdapter> onClick, bool hideValue = false)
            {
                this.nameFunc = nameFunc;
                this.value = value;
                this.OnClick = onClick;
                this.hideValue = hideValue;
            }

            private readonly Func<string> nameFunc;
            private readonly bool hideValue;
            private string value;
        }

        #region Private fields

        private ObvaVex.Components.Services.IRegistryService registryService;
        private ObvaVex.Commissioning.Services.ConversionService conversionService;

        /// <summary>
        /// The application tab starts selected. ShowRendarelSettingsPage and ShowDeviceSettingsPage
        /// always set both flags together, so exactly one of them is true after either command.
        /// </summary>
        private bool isRendarelSettingsSelected = true;
        private bool isDeviceSettingsSelected;

        private DelegateCommand testCommand;
        private ICommand cmdRendarelSettingsPage;
        private ICommand cmdDeviceSettingsPage;

        #endregion

        #region Services properties

        /// <summary>
        /// Gets the registry service (the class that provides acess to the rendareltion settings).
        /// </summary>
        protected ObvaVex.Components.Services.IRegistryService RegistryService => registryService ?? (registryService = IoC.Instance.Resolve<ObvaVex.Components.Services.IRegistryService>());

        /// <summary>
        /// Gets the conversion service.
        /// </summary>
        private ObvaVex.Commissioning.Services.ConversionService ConversionService => conversionService ?? (conversionService = IoC.Instance.Resolve<ObvaVex.Commissioning.Services.ConversionService>());

        #endregion

        #region Public properties

        public bool ShowTestButton => false;
        /// <summary>
        /// A device counts as connected whenever the workspace holds device info. RefreshSettings
        /// uses this to decide whether any device rows are built.
        /// </summary>
        public bool IsConnected => MobileWorkspace.DeviceInfo != null;

        public bool IsRendarelSettingsSelected
        {
            get => isRendarelSettingsSelected;
            set => this.SetProperty(ref isRendarelSettingsSelected, value);
        }

        public bool IsDeviceSettingsSelected
        {
            get => isDeviceSettingsSelected;
            set => this.SetProperty(ref isDeviceSettingsSelected, value);
        }

        /// <summary>
        /// Gets the cancellation token.
        /// </summary>
        public CancellationTokenSource CustomCancellationToken { get; private set; }

        public ICommand Test => testCommand ?? (testCommand = new DelegateCommand(ExecuteTest));
        public ICommand CmdRendarelSettingsPage => cmdRendarelSettingsPage ?? (cmdRendarelSettingsPage = new DelegateCommand(ShowRendarelSettingsPage));
        public ICommand CmdDeviceSettingsPage => cmdDeviceSettingsPage ?? (cmdDeviceSettingsPage = new DelegateCommand(ShowDeviceSettingsPage));

        /// <summary>
        /// ObservableCollection lets bound views see Clear, Add and Insert. Changes made from the
        /// background operation are posted through DispatcherService.
        /// </summary>
        public IList<SettingAdapter> RendarelSettings { get; } = new ObservableCollection<SettingAdapter>();
        public IList<SettingAdapter> DeviceSettings { get; } = new ObservableCollection<SettingAdapter>();

        #endregion

        #region Constructor

        public SettingsViewModel()
        {
            // Set page title
            PageTitle = RendarelStrings.RendareltionSettings;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Each call rebuilds the rows from the current registry and connection state.
        /// </summary>
        public override void Initialize()
        {
            RefreshSettings();
        }

        #endregion

        #region Private methods

        private void RefreshSettings()
        {
            RendarelSettings.Clear();

            // Add content settings
            RegistryService.TryGetValue("ContentTenant", out string tenant, null);
            RegistryService.TryGetValue("ContentUser", out string user, null);
            RegistryService.TryGetValue("ContentPassword", out string password, null);
            // The auth text is empty if either tenant or user is missing. For example, tenant
            // "acme" and user "bob" give "acme (bob)".
            string authText = tenant == null || user == null ? string.Empty : $"{tenant} ({user})";
            // The auth row must stay at index 0, because the environment row is later inserted at
            // index 1.
            RendarelSettings.Add(new SettingAdapter(() => RendarelStrings.ArmillaAuth, authText, ExecuteShowArmilla));

            RendarelSettings.Add(new SettingAdapter(() => RendarelStrings.LogFeatureExportSettings, RendarelStrings.LogFeatureManageSettings, ExecuteShowLogSettings));

            // Add language settings
            string language = LanguageService.ManagedLanguagesKeys.Contains(CultureInfo.DefaultThreadCurrentUICulture.Name)
                ? CultureInfo.DefaultThreadCurrentUICulture.Name
                : "en-US";
            // The registry default is the current UI culture if it is a managed language,
            // otherwise "en-US".
            RegistryService.TryGetValue("RendareltionLanguage", out string registryLanguage, language);
            // ManagedLanguagesKeys and ManagedLanguagesValues are parallel lists, so one index
            // maps a culture key to its display value. An unknown stored key falls back to the
            // index of "en-US", and if that is also missing, no language row is added.
            int index = LanguageService.ManagedLanguagesKeys.IndexOf(registryLanguage);
            if (index < 0)
                index = LanguageService.ManagedLanguagesKeys.IndexOf("en-US");
            if (index >= 0)
                RendarelSettings.Add(new SettingAdapter(() => RendarelStrings.Language, LanguageService.ManagedLanguagesValues[index], ExecuteSelectLanguage));

            // Device rows are cleared even when no device is connected, so a disconnect leaves the
            // list empty.
            DeviceSettings.Clear();

            // Time sync is offered only if the active profile allows it and the platform is not
            // iOS. UoM is offered only if the profile allows unit changes. Firmware update depends
            // on a settings flag.
            if (IsConnected)
            {
                // Add date and time sync
                if (MobileWorkspace.CanSetTime(MobileWorkspace.ActiveProfile) && Xamarin.Essentials.DeviceInfo.Platform != DevicePlatform.iOS)
                    DeviceSettings.Add(new SettingAdapter(() => RendarelStrings.SetTime, string.Empty, ExecuteSetTime));

                // Add UoM
                if (MobileWorkspace.CanChangeUoM(MobileWorkspace.ActiveProfile))
                {
                    RegistryService.TryGetValue("ContentUoM", out string UoM, null);
                    // A missing or unknown UoM id gives IndexOf -1, and Math.Max turns that into
                    // 0, so the first zone is shown. AvailableZones must therefore hold at least
                    // one zone.
                    int index2 = Math.Max(ConversionService.AvailableZones.Select(z => z.Id).IndexOf(UoM), 0);
                    DeviceSettings.Add(new SettingAdapter(() => RendarelStrings.UoM, ConversionService.AvailableZones[index2].Id, ExecuteSelectUoM));
                }
                
                // Add firmware update
                if (RendareltionSettings.EnableFirmwareUpdate)
                    DeviceSettings.Add(new SettingAdapter(() => RendarelStrings.UpdateFirmware, string.Empty, ExecuteUploadFirmware));
            }

            LoadingOperation operation = new LoadingOperation(RendarelStrings.Loading);

            // The network part runs inside a loading operation. It reuses the tenant and user read
            // above.
            LoadingService.ExecuteOperationAsync(operation, () =>
            {
                string token = MobileWorkspace.GetToken();
                // With no token, or if the connectivity check fails, the method returns early, and
                // neither the environment row nor the registration row is added.
                if (token == null || !PlatformService.IsConnected(5000))
                    return;

                // Check permissions + add dropdown with environments
                using (var response = ArmillaAPI.GetUser(token, tenant, user).Result)
                {
                    // Only an OK response is parsed. Any other status adds no environment row.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        try
                        {
                            UserResponse userResponse = JsonConvert.DeserializeObject<UserResponse>(response.Content.ReadAsStringAsync().Result);
                            // The user qualifies if the "contentmanager" profile key
                            // (case-insensitive) lists a role containing "approver" or
                            // "developer". If there is no such profile, FirstOrDefault yields a
                            // null Value and Any throws. The empty catch then swallows that, as it
                            // does a failed deserialization, so the row is simply left out.
                            if (userResponse.Profiles.FirstOrDefault(p => p.Key.Equals("contentmanager", StringComparison.InvariantCultureIgnoreCase)).Value
                                .Any(p => p.ToLower().Contains("approver") || p.ToLower().Contains("developer")))
                            {
                                // When nothing is stored, the environment shown defaults to
                                // "PROD".
                                RegistryService.TryGetValue("ContentEnvironment", out string environment, "PROD");
                                // The mutation is posted to the UI thread because this code runs
                                // inside the loading operation, and it places the row directly
                                // after the auth row.
                                DispatcherService.ExecuteOnUiThreadAsync(() => RendarelSettings.Insert(1, new SettingAdapter(() => RendarelStrings.ArmillaEnvironment, environment, ExecuteSelectEnvironment)));
                            }
                        }
                        catch
                        { }
                    }
                }

                // Add device registration
                if (IsConnected)
                {
                    // The registration row is appended after the synchronously added device rows.
                    DispatcherService.ExecuteOnUiThreadAsync(() => DeviceSettings.Add(new SettingAdapter(() => RendarelStrings.RegisterDevice, string.Empty, ExecuteRegisterDevice)));
                }
            });
        }

        #endregion
        #region Commands

        #region Registration

        private void ExecuteRegisterDevice(SettingAdapter settingAdapter)
        {
            RegisterDeviceViewModel viewModel = IoC.Instance.Resolve<RegisterDeviceViewModel>();
            // Shown as a child page, unlike the firmware page, which sets ShowInChildPage to
            // false.
            viewModel.ShowInChildPage = true;
            viewModel.Appear();
        }

        #endregion
        #region FirmwareUpdate

        private void ExecuteUploadFirmware(SettingAdapter settingAdapter)
        {
            UploadFirmwareViewModel viewModel = IoC.Instance.Resolve<UploadFirmwareViewModel>();
            viewModel.ShowInChildPage = false;
            viewModel.Appear();
        }

        #endregion
        #region Environment

        private void ExecuteSelectEnvironment(SettingAdapter settingAdapter)
        {
            RegistryService.TryGetValue("ContentEnvironment", out string registryEnvironment, null);
            string[] options = { "PROD", "TEST" };
            // The dialog preselects the stored environment from the fixed choices "PROD" and
            // "TEST".
            string[] result = DialogService.SelectInput(new DialogInputSettings(RendarelStrings.Environment, selectedValues: registryEnvironment, predefinedValues: options));
            // Only a single non-blank choice is applied. A null result (cancel) leaves both the
            // row and the registry unchanged.
            if (result != null && result.Length == 1 && !string.IsNullOrWhiteSpace(result[0]))
            {
                // Updating the row first makes the new value visible at once; the registry write
                // follows.
                settingAdapter.Value = result[0];
                RegistryService.TrySetValue("ContentEnvironment", result[0]);
            }
        }

        #endregion
        #region Conversion

        private void ExecuteSelectUoM(SettingAdapter settingAdapter)
        {
            // Select zone
            RegistryService.TryGetValue("ContentUoM", out string registryUoM, null);
            // Options are built in AvailableZones order, so a position in options is also the
            // position of the matching zone.
            string[] options = ConversionService.AvailableZones.Select(z => z.Id).ToArray();
            string[] result = DialogService.SelectInput(new DialogInputSettings(RendarelStrings.UoM, selectedValues: registryUoM, predefinedValues: options));

            // Apply changes
            if (result != null && result.Length == 1 && !string.IsNullOrWhiteSpace(result[0]))
            {
                settingAdapter.Value = result[0];
                RegistryService.TrySetValue("ContentUoM", result[0]);
                DispatcherService.ExecuteOnUiThread(() =>
                {
                    // The chosen id is mapped back to its zone by index. For example, picking the
                    // second option selects AvailableZones[1]. The workspace is then told the zone
                    // changed.
                    ConversionService.ConversionZone = ConversionService.AvailableZones[options.IndexOf(result[0])];
                    MobileWorkspace.Workspace.OnConversionZoneChanged();
                });
            }
        }

        #endregion
        #region Language

        private void ExecuteSelectLanguage(SettingAdapter settingAdapter)
        {
            // Select language
            RegistryService.TryGetValue("RendareltionLanguage", out string registryLanguage, null);
            // If no language is stored or the key is unknown, the first managed language is
            // preselected. RefreshSettings falls back to "en-US" instead.
            int index = LanguageService.ManagedLanguagesKeys.IndexOf(registryLanguage ?? string.Empty);
            if (index < 0)
                index = 0;

            string registryValue = LanguageService.ManagedLanguagesValues[index];
            string[] result = DialogService.SelectInput(new DialogInputSettings(RendarelStrings.Language, selectedValues: registryValue, predefinedValues: LanguageService.ManagedLanguagesValues));

            // Apply changes
            if (result != null && result.Length == 1 && !string.IsNullOrWhiteSpace(result[0]))
            {
                settingAdapter.Value = result[0];
                // Applying the language, updating the active workspace language and rebuilding the
                // rows all run together on the UI thread.
                DispatcherService.ExecuteOnUiThread(() =>
                {
                    // The selected display value is mapped back to its culture key through the
                    // shared index of the parallel lists.
                    string newLanguage = LanguageService.ManagedLanguagesKeys[LanguageService.ManagedLanguagesValues.IndexOf(result[0])];
                    LanguageService.SetLanguage(newLanguage);
                    RegistryService.TrySetValue("RendareltionLanguage", newLanguage);

                    // The workspace language is looked up by the upper-case two-letter code of the
                    // new UI culture; for example "de-DE" gives "DE". If no match is found, the
                    // first workspace language is used.
                    if (MobileWorkspace?.Workspace != null)
                        MobileWorkspace.ActiveLanguage = MobileWorkspace.Workspace.GetLanguage(CultureInfo.DefaultThreadCurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant())
                            ?? MobileWorkspace.Workspace.Languages.FirstOrDefault();

                    // Name delegates are re-read so existing rows show text for the new language
                    // before the rebuild.
                    foreach (SettingAdapter adapter in RendarelSettings)
                        adapter.OnPropertyChanged(nameof(SettingAdapter.Name));

                    PageTitle = RendarelStrings.RendareltionSettings;
                    PropagateRefreshAllPublicProperties();

                    // The rebuild refreshes row values, such as the language display text, and
                    // restarts the remote role check.
                    RefreshSettings();
                });
            }
        }

        #endregion
        #region Date and time

        private void ExecuteSetTime(SettingAdapter settingAdapter)
        {
            SetTimeViewModel viewModel = IoC.Instance.Resolve<SetTimeViewModel>();
            viewModel.ShowInChildPage = true;
            viewModel.Appear();
        }

        #endregion
        #region Other

        /// <summary>
        /// Tab command: shows the application list and its title.
        /// </summary>
        private void ShowRendarelSettingsPage()
        {
            PageTitle = RendarelStrings.RendareltionSettings;
            IsRendarelSettingsSelected = true;
            IsDeviceSettingsSelected = false;
        }

        /// <summary>
        /// Tab command: shows the device list and switches the page title to the device heading.
        /// </summary>
        private void ShowDeviceSettingsPage()
        {
            PageTitle = RendarelStrings.DeviceSettings;
            IsRendarelSettingsSelected = false;
            IsDeviceSettingsSelected = true;
        }

        private void ExecuteTest() { }

        #endregion

        #region Navigation

        /// <summary>
        /// The optional argument lets this be called without a row.
        /// </summary>
        private void ExecuteShowArmilla(SettingAdapter settingAdapter = null)
        {
            ArmillaViewModel ArmillaVM = IoC.Instance.Resolve<ArmillaViewModel>();
            ArmillaVM.PageTitle = RendarelStrings.ArmillaAuth;
            ArmillaVM.Appear();
        }

        private void ExecuteShowLogSettings(SettingAdapter settingAdapter)
        {
            LogSettingsViewModel logSettingsVM = IoC.Instance.Resolve<LogSettingsViewModel>();
            logSettingsVM.PageTitle = RendarelStrings.LogFeatureExportSettings;
            logSettingsVM.Appear();
        }

        #endregion

        #endregion
    }
}
