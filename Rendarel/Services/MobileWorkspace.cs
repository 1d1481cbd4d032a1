/*
 * Extends the workspace designer view model for the mobile app. It tracks the live connection:
 * which channel is in use, BLE naming and passwords, NFC and legacy links, and the device identity
 * shown in the UI. Connect and disconnect hooks on the base class wire the connection-lost
 * handlers, record device error files and reset state through OnDisconnect, which Close also calls
 * after stopping monitoring and closing the workspace. Content-service credentials and tokens live
 * in the registry service: GetToken signs in again through ArmillaLogin when the stored token has
 * expired. Periodic device logs are formatted and cached in a local log database, and the app's
 * feature and device flags are fixed static constants.
 */
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Targeting.Messages;
using ObvaVex.Targeting.Operations;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net;
using Newtonsoft.Json;
using System.Threading;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using Rendarel.Services.Contracts;
using ObvaVex.Targeting.BusinessModels;
using Applica.Resources;
using Rendarel.UI.ViewModels;
using Rendarel.Armilla;
using System.Security.Cryptography;
using ObvaVex.Targeting.DataLogs;
using Rendarel.ViewModels.BaseClasses;
using System.Runtime.CompilerServices;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Rendarel.NFC;
using ObvaVex.Components;
using Rendarel.Legacy;
using Rendarel.DataModels;
using Rendarel.Modbus;
using Rendarel.Services;
using Plugin.BluetoothLE;
using Applica.Http;

namespace Rendarel.Services
{
    /// <summary>
    /// Workspace specialization for Mobile.
    /// </summary>
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        #region Properties
        /// <summary>
        /// Set to false on every disconnect so that a new connection starts without keep-alive.
        /// </summary>
        protected bool IsKeepAliveActive { get; set; }

        public static bool IsBleConnectionSupported => true;

        public static bool IsNfcConnectionSupported => false;

        public static bool IsRemoteConnectionSupported => true;

        public static bool IsWifiConnectionSupported => true;

        /// <summary>
        /// More than one way to connect: the home screen shows its tab bar
        /// </summary>
        public static bool IsMultipleConnectionTypesSupported => new[] { IsNfcConnectionSupported, IsBleConnectionSupported,
            IsWifiConnectionSupported, IsRemoteConnectionSupported }.Count(supported => supported) > 1;

        public static bool IsAlarmFeatureSupported => false;


        public static bool IsConfigurationFeatureSupported => false;

        public static bool IsParameterListFeatureSupported => false;

        public static bool IsPgdxDeviceSupported => true;

        public static bool IsWifiGtwDeviceSupported => true;

        public static bool IsCpcoDeviceSupported => true;

        public bool DataLoaded { get; private set; }

        /// <summary>
        /// True when at least one tag has a name other than the "(None)" placeholder. With only
        /// that placeholder, or no tags, it is false.
        /// </summary>
        public bool HasAvailableTags
        {
            get
            {
                return AvailableTags.Count(t => t.Name != "(None)") > 0;
            }
        }

        public bool LegacyTarget { get; set; }

        public string UIBackgroundColor { get; set; }

        /// <summary>
        /// Reads the "PriberoUserEnabled" registry flag. ArmillaLogin sets it when the signed-in
        /// user has a firmware developer profile.
        /// </summary>
        public override bool IsPriberoUser
        {
            get
            {
                RegistryService.TryGetValue("PriberoUserEnabled", out bool isPriberoUser);
                return isPriberoUser;
            }
        }

        private string searchText;
        /// <summary>
        /// The getter turns null into an empty string and stores it, so binding code never gets
        /// null.
        /// </summary>
        public string SearchText
        {
            get => searchText ?? (searchText = string.Empty);
            set
            {
                // The parameter list is filtered again only when SetProperty reports a change, so
                // setting the same text twice does not run it twice.
                if (SetProperty(ref searchText, value))
                {
                    ProcessParametersOperation();
                }
            }
        }

        private string bleDeviceName;
        /// <summary>
        /// An explicitly set name wins. Otherwise the name reported by the connected BLE device is
        /// used, and the result is an empty string when the channel is not BLE or has no device.
        /// </summary>
        public string BleDeviceName
        {
            get => bleDeviceName ?? (Channel as CommChannelBluetoothLE)?.BleDevice?.Name ?? string.Empty;
            set => SetProperty(ref bleDeviceName, value);
        }

        public string ArmillaPlant { get; set; }
        public string ArmillaDeviceName { get; set; }
        public string MenuTitle { get; set; }
        public string MenuSubTitle { get; set; }
        public string PgdxDeviceName { get; set; }

        public ICommChannel Channel { get; set; }

        private IRegistryService registryService;
        /// <summary>
        /// Resolved from the IoC container on first use and cached in the backing field after that.
        /// </summary>
        protected IRegistryService RegistryService => registryService ?? (registryService = ObvaVex.IoC.Instance.Resolve<IRegistryService>());


        protected DateTime LastModbusWriteExecutedTime { get; set; }
        protected BaseNFCManager NfcManager { get; }
        protected BaseHttpManager HttpManager { get; private set; }

        /// <summary>
        /// Null unless the active channel is a BLE channel.
        /// </summary>
        public BLEDeviceInformation BLEDeviceInformation => (Channel as CommChannelBluetoothLE)?.DeviceInformation;

        private CommunicationStatusService communicationStatus;
        protected CommunicationStatusService CommunicationStatus
        {
            // Resolved lazily from the IoC container, like RegistryService.
            get => communicationStatus ?? (communicationStatus = ObvaVex.IoC.Instance.Resolve<CommunicationStatusService>());
        }

        public LegacyManager LegacyManager { get; }
        /// <summary>
        /// Null when there is no targets manager, no active target, or the active target is not a
        /// RuntimeTarget.
        /// </summary>
        protected RuntimeTarget CurrentTarget => TargetsManager?.ActiveTarget as RuntimeTarget;

        /// <summary>
        /// When set, OnDisconnect uses this factory to build the landing screen and show it after
        /// every disconnect.
        /// </summary>
        public static Func<BaseMobileNavigableViewModel> LandingViewModelFactory { get; set; }

        private List<String> unsupportedDataTypes;
        /// <summary>
        /// OnDisconnect sets this to null. The getter then creates a fresh empty list on the next
        /// read, so callers always get a list.
        /// </summary>
        public List<string> UnsupportedDataTypes
        {
            get => unsupportedDataTypes ?? (unsupportedDataTypes = new List<string>());
            private set => SetProperty(ref unsupportedDataTypes, value);
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Rejects a null NFC manager because the constructor subscribes to its events straight
        /// away. Both write-completed events go to one handler.
        /// </summary>
        public MobileWorkspace(BaseNFCManager nfcManager)
        {
            if (nfcManager == null)
            {
                throw new ArgumentNullException("nfcManager");
            }

            LegacyManager = new LegacyManager();
            LegacyManager.Disconnected += LegacyMaster_OnConnectionLost;
            NfcManager = nfcManager;
            NfcManager.NfcWriteCompleted += NfcService_NfcWriteCompleted;
            NfcManager.NfcWriteHeaderCompleted += NfcService_NfcWriteCompleted;
            // Reading an NFC header is enough to start loading the matching workspace through
            // LoadWorkspaceNFC.
            NfcManager.NfcReadHeaderCompleted += (sender, e) => LoadWorkspaceNFC(e.NfcHeader);
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Returns ApplicaStrings.UnknownError when no RuntimeTarget is active. Otherwise it
        /// returns the message string produced by the target's own download.
        /// </summary>
        public virtual string FullDownloadSmart(string path, LoadingOperation operation)
        {
            var target = TargetsManager.ActiveTarget as RuntimeTarget;
            if (target == null)
            {
                return ApplicaStrings.UnknownError;
            }

            // Reset is sent before Start, and both are sent before the download begins, so
            // listeners see the target restart first.
            Messenger.Instance.Send(new TargetMessage(TargetOperation.Reset, target));
            Messenger.Instance.Send(new TargetMessage(TargetOperation.Start, target));

            return target.FullDownloadSmart(path, operation);
        }

        /// <summary>
        /// Returns false with a null diagnostic when the configuration is not applied. Progress
        /// callbacks are passed on to the optional loading operation.
        /// </summary>
        public virtual bool ApplyConfiguration(Configuration configuration, LoadingOperation operation, out DiagnosticsContainer diagnostic)
        {
            // The ApplyingValue handler is attached only while there is no live connection, and it
            // is detached again below so it does not pile up over repeated calls.
            if (!IsConnectionAlive)
            {
                ConfigurationManager.ApplyingValue += ConfigurationManager_ApplyingValue;
            }

            var result = false;
            diagnostic = null;

            // Cloning configurations are applied only when MatchApp accepts them. Every other
            // configuration type is applied without that check.
            if (configuration.Type != ConfigurationType.Cloning || MatchApp(configuration))
            {
                result = base.ApplyConfiguration(configuration, out diagnostic, true, 2, false, true,
                    (progress, total) =>
                    {
                        operation?.UpdateProgress(progress, total);
                    });
            }

            if (!IsConnectionAlive)
            {
                ConfigurationManager.ApplyingValue -= ConfigurationManager_ApplyingValue;
            }

            return result;
        }

        protected override void AskSaveWorkspace()
        {

        }

        protected override bool OnTargetConnected(RuntimeTarget target, LoadingOperation operation)
        {
            //Channel for low level operations (such as files updload/download ecc...)
            if (target.Master.Channel is ICommChannel2ndLevel)
            {
                this.Channel = (target.Master.Channel as ICommChannel2ndLevel)?.BaseChannel;
            }
            else
            {
                this.Channel = target.Master.Channel;
            }

            // Paired with the unsubscribe in OnTargetDisconnected. Without it the handler would be
            // attached again on each reconnect.
            target.Master.OnConnectionLost += Master_OnConnectionLost;

            var result = base.OnTargetConnected(target, operation);

            // If the device error file exists, a copy is kept under Documents/DeviceSystemErrors.
            // Its name joins the UTC time in "u" format with a new GUID, so two copies made in the
            // same second do not overwrite each other.
            if (File.Exists(CommissioningConstants.DeviceSystemErrorFilePath))
            {
                var existingErrorsPath = PathUtils.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DeviceSystemErrors");
                Directory.CreateDirectory(existingErrorsPath);
                FileUtils.CopySafe(CommissioningConstants.DeviceSystemErrorFilePath, PathUtils.Combine(existingErrorsPath, $"{DateTime.UtcNow.ToString("u")} {Guid.NewGuid().ToString()}.xml"), true);
            }

            return result;
        }

        /// <summary>
        /// Detaches the connection-lost handler before the base teardown, then resets mobile state
        /// and raises Disconnected through OnDisconnect.
        /// </summary>
        protected override void OnTargetDisconnected(RuntimeTarget target, LoadingOperation operation)
        {
            target.Master.OnConnectionLost -= Master_OnConnectionLost;

            base.OnTargetDisconnected(target, operation);

            OnDisconnect();
        }

        /// <summary>
        /// Marks data as loaded and raises LoadCompleted with null event args. Any unsupported data
        /// types collected during loading are then shown in one warning, one per line, before
        /// periodic logs are sent.
        /// </summary>
        public override void OnLoadCompleted()
        {
            base.OnLoadCompleted();

            this.DataLoaded = true;
            LoadCompleted?.Invoke(this, null);
            
            if (this.UnsupportedDataTypes.Count > 0)
            {
                string unsupTyp = string.Join("\n", UnsupportedDataTypes);
                TaskUtils.DoAction(() => DialogService.ShowMessage(new DialogMessageSettings(unsupTyp, ApplicaStrings.UnsupportedDataTypesFound, DialogMessageType.Warning, DialogButton.Ok)),
                               nameof(OnLoadCompleted));
            }
            SendPeriodicLogs();
        }

        protected override void UpdateFirmware()
        {
            ObvaVex.IoC.Instance.Resolve<Rendarel.UI.ViewModels.UploadFirmwareViewModel>().Appear();
        }

        /// <summary>
        /// Returns null when the workspace has no profiles or the user cancels. With exactly one
        /// profile it is chosen without asking. With two or more, the user picks one by name.
        /// </summary>
        protected override Profile SelectProfile(out string password, CancellationToken? token = null)
        {
            password = null;
            string[] names = Workspace.Profiles?.Select(p => p.Name)?.ToArray();
            if (names == null || names.Length == 0)
            {
                return null;
            }
            string selectedProfileName = names[0];
            if (names.Length > 1)
            {
                selectedProfileName = DialogService.SelectInput(new DialogInputSettings(ApplicaStrings.ChooseProfile, ApplicaStrings.Profile, names, false, null, token))?.FirstOrDefault();
            }

            if (selectedProfileName == null)
            {
                return null;
            }
            Profile profile = Workspace.Profiles.FirstOrDefault(p => p.Name == selectedProfileName);
            // Only profiles that have a password ask for one. The validator rejects empty input,
            // so an empty string is never returned as the password.
            if (profile?.Password != null)
            {
                //Needed if password is protected
                bool passwordInputFormat = (profile.Password != null) && profile.Password.DataKind.MatchWith(DataKind.PasswordFormatMask);
                // The input box hides the typed text only when the password's DataKind matches
                // PasswordFormatMask. Otherwise it is plain text.
                password = DialogService.RequestInput(new DialogInputSettings(ApplicaStrings.InsertProfilePasswordRequest, ApplicaStrings.Profile,
                                                    passwordInputFormat ? DialogInputType.Password : DialogInputType.Text, ApplicaStrings.NFCPasswordPlaceHolder,
                                                    (arg) =>
                                                    {
                                                        if (string.IsNullOrEmpty(arg))
                                                        {
                                                            return ApplicaStrings.InvalidPasswordForProfile;
                                                        }
                                                        return null;
                                                    }, token));
            }
            return profile;
        }

        protected override ProfileData RetrieveProfile(CancellationToken? token = null)
        {
            return null;
        }

        protected override void OnActiveProfileChanged(Profile profile)
        {
            base.OnActiveProfileChanged(profile);

            // Alarm tracking starts only for a real profile. A null profile and the NoProfile
            // placeholder skip it.
            if (profile != null && profile != WorkspaceManagerViewModel.NoProfile)
            {
                //Initialize alarm tracking
                InitializeAlarms();
            }
        }

        protected override void LoadUserSettings()
        {
        }

        protected override void SaveUserSettings()
        {
        }

        public override string[] GetLanguagesToDownload()
        {
            // Keeps only the language part of each culture key, so "en-US" becomes "en". Keys that
            // share a language give duplicate entries.
            return LanguageService.ManagedLanguagesKeys.Select(lang => lang.Split('-').First()).ToArray();
        }
        public override string GetCategoryTargetToDownload()
        {
            return "controlla";
        }

        public override string[] GetCategoriesToDownload()
        {
            return new string[] { WorkspacePackageProvider.CATEGORY_CLONING,
                                  WorkspacePackageProvider.CATEGORY_CONFIGURATIONS,
                                  WorkspacePackageProvider.CATEGORY_CWEB,
                                  WorkspacePackageProvider.CATEGORY_DOCS,
                                  WorkspacePackageProvider.CATEGORY_FIRMWARE,
                                  WorkspacePackageProvider.CATEGORY_I18N,
                                  WorkspacePackageProvider.CATEGORY_LOGO,
                                  WorkspacePackageProvider.CATEGORY_MULTISTATE,
                                  WorkspacePackageProvider.CATEGORY_PROFILES,
                                  WorkspacePackageProvider.CATEGORY_VARIABLES_MODEL };
        }

        /// <summary>
        /// Falls back to the base idiom whenever resolving or calling the idiom service throws.
        /// </summary>
        public override string GetDeviceIdiom()
        {
            try
            {
                return IoC.Instance.Resolve<IIdiomService>().GetIdiom();
            }
            catch
            {
                return base.GetDeviceIdiom();
            }
        }

        public override string GetEnvironment()
        {
            RegistryService.TryGetValue("ContentEnvironment", out string environment);
            return environment;
        }

        public override string GetTenant()
        {
            RegistryService.TryGetValue("ContentTenant", out string tenant);

            return tenant;
        }

        /// <summary>
        /// A blank stored token is returned as it is. An expired token, or one that cannot be
        /// parsed, triggers a new sign-in with the stored tenant, user and password. A failed
        /// sign-in makes the result null.
        /// </summary>
        public override string GetToken()
        {
            RegistryService.TryGetValue("ContentToken", out string token);

            if (!String.IsNullOrWhiteSpace(token))
            {
                // GetJwtExpirationDate returns default(DateTime) for an unparseable token. That
                // value is earlier than any current time, so such a token also leads to a new
                // sign-in.
                if (GetJwtExpirationDate(token) < DateTime.UtcNow)
                {
                    RegistryService.TryGetValue("ContentTenant", out string tenant);
                    RegistryService.TryGetValue("ContentUser", out string username);
                    RegistryService.TryGetValue("ContentPassword", out string password);

                    token = ArmillaLogin(RegistryService, tenant, username, password);
                }
            }

            return token;
        }

        public override bool CheckPackageValidity()
        {
            return true;
        }

        public override uint GetLastManagedTargetLogDate()
        {
            // Counts the seconds from DateAndTime.MinValue to the moment one month before now, in
            // UTC, as an unsigned 32-bit value. Convert.ToUInt32 throws if the count does not fit.
            return Convert.ToUInt32((DateTime.UtcNow.AddMonths(-1) - DateAndTime.MinValue).TotalSeconds);
        }

        /// <summary>
        /// Flattens periodic logs into LogItem rows, one per variable sample, and saves them to the
        /// local log database. A serial number of 0 stores nothing, and any exception is swallowed.
        /// </summary>
        public override void StorePeriodicLogsOnLocalCache(CommissioningInfo commissioningInfo, DeviceLogs deviceLogs, ulong serialNumber)
        {

            if (serialNumber == 0)
            {
                return;
            }

            try
            {
                var dbLogs = new List<LogItem>();
                // The device ID is the serial number as 16 uppercase hex digits, padded with
                // zeros: 255 becomes "00000000000000FF".
                string deviceUUID = serialNumber.ToString("X16");

                deviceLogs.Logs?.Where(log => log.Kind == LogKind.Periodic).ForEach(periodic =>
                {
                    periodic.Variables?.ForEach(variable =>
                    {
                        variable.Samples?.ForEach(sample =>
                        {
                            string value = string.Empty;
                            // Each variable is matched to a commissioning parameter by name. With
                            // no match, or a null sample value, the row is still added with an
                            // empty string as its value.
                            var relatedParam = commissioningInfo.Parameters.FirstOrDefault(p => p.Name == variable.Name);
                            if (relatedParam != null && sample.Value != null)
                            {
                                switch (relatedParam.DataKind)
                                {
                                    // Float and double samples keep one decimal, so 21.46 is
                                    // stored as "21.5". A value that fails to parse becomes 0 and
                                    // is stored as "0.0".
                                    case DataKind.Single:
                                        float.TryParse(sample.Value.ToString(), out float floatValue);
                                        value = floatValue.ToString("F1");
                                        break;
                                    case DataKind.Double:
                                        double.TryParse(sample.Value.ToString(), out double doubleValue);
                                        value = doubleValue.ToString("F1");
                                        break;
                                    default:
                                        value = sample.Value.ToString();
                                        break;
                                }
                            }
                            dbLogs.Add(new LogItem()
                            {
                                VarName = variable.Name,
                                Value = value,
                                Timestamp = sample.TimeStamp,
                                DeviceUUID = deviceUUID,
                                LogId = periodic.ID.ToString(),
                                LogName = periodic.Name
                            });

                        });

                    });

                });


                Directory.CreateDirectory(CommissioningConstants.DatabasesDir);
                var logDbService = IoC.Instance.Resolve<ILogsDbService>();
                // Blocks until the async save finishes. Any failure is swallowed by the catch
                // below.
                logDbService.SaveItemsAsync(dbLogs).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Removes old items from the log database and deletes .xlsx files from the databases
        /// folder. The work is handed to TaskUtils.DoAction.
        /// </summary>
        public override void ClearOldCachedLogs()
        {
            try
            {
                TaskUtils.DoAction(() =>
                {
                    var logDbService = IoC.Instance.Resolve<ILogsDbService>();
                    logDbService.DeleteOldItems();
                    if (Directory.Exists(CommissioningConstants.DatabasesDir))
                    {
                        Directory.GetFiles(CommissioningConstants.DatabasesDir)
                            .Where(f => f.EndsWith(".xlsx"))
                            .ForEach(f => File.Delete(f));
                    }
                }, nameof(ClearOldCachedLogs));
            }
            catch (Exception)
            {
            }
        }

        public override string GetMissingContentMessage()
        {
            return CommissioningStrings.MissingDataForTargetCommunication + Environment.NewLine + CommissioningStrings.GoToDeviceManager;
        }

        #endregion

        #region Target handling

        /// <summary>
        /// Builds the base name from the OV machine code when the OV OEM ID is valid, otherwise
        /// from the plain machine code, then from the product manifest name, and finally from the
        /// generic Configuration string.
        /// </summary>
        public override string GenerateDefaultConfigurationName()
        {
            string newName;
            if (TargetOemInfo.OV_OemID.IsValid())
            {
                newName = TargetOemInfo.OV_MachineCode;
            }
            else
            {
                newName = TargetOemInfo.MachineCode;
            }

            if (string.IsNullOrWhiteSpace(newName))
            {
                newName = ProductManifest?.PackageMeaningufulName;
            }

            // Appends the workspace version with dots replaced by dashes, so machine code "M1"
            // with version "1.2.3" gives "M1_1-2-3".
            if (!string.IsNullOrWhiteSpace(newName))
            {
                newName = $"{newName}_{Workspace?.Info?.Version.Replace(".", "-")}";
            }
            else
            {
                newName = CommissioningStrings.Configuration;
            }

            // Numbers the name until no .stconfiguration file with it exists. If
            // "M1_1-2-3.stconfiguration" exists, "M1_1-2-3_1" is tried next. The name is returned
            // without the extension.
            int suffix = 0;
            string name = newName + ".stconfiguration";
            while (File.Exists(PathUtils.Combine(PersonalPaths.ConfigurationsFolder, name)))
            {
                suffix++;
                name = $"{newName}_{suffix}" + ".stconfiguration";
            }

            if (suffix > 0)
            {
                newName += $"_{suffix}";
            }

            return newName;
        }
        #endregion

        #region Armilla
        /// <summary>
        /// Reads the expiry (ValidTo) from the JWT payload without validating the token.
        /// </summary>
        public static DateTime GetJwtExpirationDate(string token)
        {
            try
            {
                var jwt = new System.IdentityModel.Tokens.Jwt.JwtSecurityToken(token);
                return jwt.ValidTo;
            }
            catch
            {
                // Any parse failure gives DateTime.MinValue, which callers treat as already
                // expired.
                return default(DateTime);
            }
        }

        /// <summary>
        /// Requests a token and blocks until it arrives. On HTTP 200 it returns the token, which
        /// may be null if the body has none. Any other status, or any exception, returns null.
        /// </summary>
        public static string ArmillaLogin(IRegistryService registryService, string tenant, string user, string password)
        {
            string token = null;
            try
            {
                using (var response = ArmillaAPI.PostToken(tenant, user, password).Result)
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        string responseString = response.Content.ReadAsStringAsync().Result;
                        var tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(responseString);
                        token = tokenResponse?.Token;
                        if (token != null)
                        {
                            // Tenant, user, password and token are stored only when a token was
                            // obtained, so GetToken can sign in again later without asking.
                            registryService?.TrySetValue<string>("ContentTenant", tenant);
                            registryService?.TrySetValue<string>("ContentUser", user);
                            registryService?.TrySetValue<string>("ContentPassword", password);
                            registryService?.TrySetValue<string>("ContentToken", token);
                            using (var responseUser = ArmillaAPI.GetUser(token, tenant, user).Result)
                            {
                                if (responseUser.StatusCode == HttpStatusCode.OK)
                                {
                                    try
                                    {
                                        var responseUserString = responseUser.Content.ReadAsStringAsync().Result;
                                        var userResponse = JsonConvert.DeserializeObject<UserResponse>(responseUserString);
                                        // Looks for the "contentmanager" profile list, ignoring
                                        // case. If the user data cannot be read or that list is
                                        // missing, the exception is swallowed and the token is
                                        // still returned.
                                        var profiles = userResponse.Profiles.Where(p => p.Key.Equals("contentmanager", StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault().Value;
                                        // The developer flag is set only when some profile name
                                        // contains both "fw" and "developer", in any case. This
                                        // method sets it to true and never clears it.
                                        if (profiles.Any(p => (p.ToLower().Contains("fw") && p.ToLower().Contains("developer"))))
                                        {
                                            registryService?.TrySetValue("PriberoUserEnabled", true);
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                        }

                        return token;
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        #endregion

        #region Fragments

        /// <summary>
        /// A "tablet" idiom selects the tablet UI folder. Every other value, including any base
        /// fallback idiom, selects the mobile folder.
        /// </summary>
        public override string GetCurrentUIFolderPath()
        {
            switch (GetDeviceIdiom())
            {
                case "mobile":
                    return Paths.UIMobileFolder;
                case "tablet":
                    return Paths.UITabletFolder;
                default:
                    return Paths.UIMobileFolder;
            }
        }

        #endregion

        #region BLE Configuration Methods
        /// <summary>
        /// Returns false without calling the service when the channel is not BLE or the device
        /// refuses the new name.
        /// </summary>
        public bool SetBleName(string name)
        {
            var success = ((Channel as CommChannelBluetoothLE)?.SetDeviceName(name)) ?? false;
            if (success)
            {
                this.BleDeviceName = name;

                // The serial number is parsed as a hexadecimal string before the new device name
                // is sent to the content service.
                using (var response = ArmillaAPI.PatchDevice(Convert.ToUInt64(DeviceInfo.SerialNumber, 16), BleDeviceName).Result)
                {
                    // When the service does not answer OK, the serial number and new name are
                    // written to a timestamped INI file in the log queue folder.
                    if (response.StatusCode != HttpStatusCode.OK)
                    {
                        var tempFile = PathUtils.Combine(CommissioningConstants.LogQueueDirectory, $"{DateTime.UtcNow.ToString("yyyy-MM-dd-HH_mm_ss.fff")}_0x{DeviceInfo.SerialNumber}.ini");
                        var plantInfos = new INIFile(null) { Encoding = Encoding.UTF8 };
                        plantInfos.Add("HEADER");
                        plantInfos.Add("HEADER", "DeviceUUID", DeviceInfo.SerialNumber);
                        plantInfos.Add("HEADER", "DeviceName", name);
                        plantInfos.Save(tempFile);
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Returns false for a null action or when the user cancels the dialog. Otherwise it
        /// returns the action's result once a valid password is entered.
        /// </summary>
        public bool? SetBlePassword(Func<string, bool> action)
        {
            if (action == null)
            {
                return false;
            }

            string pw = null;
            // Keeps asking until the input is exactly 8 UTF-8 bytes. "abcd1234" passes, and so
            // does the seven-character "àbcd123" because "à" takes two bytes.
            do
            {
                //Request password
                pw = DialogService.RequestInput(new DialogInputSettings(ApplicaStrings.InsertBluetoothPasswordRequest,
                                                                        ApplicaStrings.Bluetooth));

                //Can be null if cancel is pressed
                if (pw == null)
                {
                    return false;
                }

                //Check format
                if (Encoding.UTF8.GetBytes(pw).Length == 8)
                {
                    return action(pw);
                }
                else
                {
                    DialogService.ShowMessage(new DialogMessageSettings(string.Format(ApplicaStrings.PasswordMustBeOfNCharacters, 8),
                                                                        ApplicaStrings.Bluetooth,
                                                                        DialogMessageType.Warning,
                                                                        DialogButton.Ok));
                }
            } while (pw != null);//Loop until cancel is pressed
            return null;
        }

        public void UpdateVisibleParameters()
        {
            ProcessParametersOperation();
        }
        #endregion

        #region Connection handling

        /// <summary>
        /// Runs the shutdown as a loading operation. Monitoring stops and NFC and targets are
        /// cleared before the channel is disconnected and the workspace closed, and only then is
        /// local state reset.
        /// </summary>
        public void Close()
        {
            LoadingOperation operation = new LoadingOperation(ApplicaStrings.Disconnecting, totalValue: -1);
            LoadingService.ExecuteOperationAsync(operation, () =>
            {
                LegacyManager?.ModbusManager?.StopMonitoring();
                HttpManager?.StopMonitoring();
                NfcManager?.Clear();
                TargetsManager?.ClearTargets();
                Channel?.Disconnect();
                CloseWorkspace();
                OnDisconnect();
            });
        }
        #endregion

        public event EventHandler<EventArgs> LoadCompleted;
        public event EventHandler<EventArgs> Disconnected;
        /// <summary>
        /// Clears every per-connection field and resets the communication status to an empty
        /// string. After that it raises Disconnected and shows the landing screen.
        /// </summary>
        private void OnDisconnect()
        {
            UIBackgroundColor = null;
            UnsupportedDataTypes = null;
            this.DeviceInfo = null;
            this.DataLoaded = false;
            this.Channel = null;
            this.bleDeviceName = null;
            this.LegacyTarget = false;
            ArmillaDeviceName = null;
            PgdxDeviceName = null;
            ArmillaPlant = null;
            // Setting this to null through the property leaves the getter falling back to the
            // channel name, and the channel is already null here, so it reads as empty.
            BleDeviceName = null;
            CommunicationStatus?.UpdateStatus(String.Empty);
            ArmillaDeviceName = null;
            ArmillaPlant = null;
            MenuTitle = null;
            MenuSubTitle = null;
            IsKeepAliveActive = false;
            // Raised with null event args after all state has been reset, so handlers see a
            // disconnected workspace.
            Disconnected?.Invoke(this, null);
            LandingViewModelFactory?.Invoke()?.Appear();
        }
    }
}
