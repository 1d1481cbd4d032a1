namespace ObvaVex.Commissioning.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Input;
    using System.Xml.Linq;
    using CsvHelper;
    using ObvaVex.Commissioning.BusinessModels;
    using ObvaVex.Commissioning.DataModels;
    using ObvaVex.Components;
    using ObvaVex.Components.Commands;
    using ObvaVex.Components.Resources;
    using ObvaVex.Components.Services;
    using ObvaVex.Components.ViewModels;
    using ObvaVex.Communication;
    using ObvaVex.Services;
    using ObvaVex.Targeting;
    using ObvaVex.Targeting.BusinessModels;
    using ObvaVex.Commissioning.Resources;
    using ObvaVex.Targeting.DataLogs;
    using ObvaVex.Utils;
    using InternalErrors;

    /// <summary>
    /// Workspace Designer View model.
    /// </summary>
    public class WorkspaceDesignerViewModel : WorkspaceManagerViewModel
    {
        /// <summary>
        /// The desktop idiom.
        /// </summary>
        private const string DESKTOP_IDIOM = "desktop";

        /// <summary>
        /// The cloud category target.
        /// </summary>
        private const string CATEGORY_TARGET = "applica";

        /// <summary>
        /// The default association file name.
        /// </summary>
        private const string ASSOCIATION_FILE_NAME = "vars";

        /// <summary>
        /// The default definition file name.
        /// </summary>
        private const string DEFINITION_FILE_NAME = "enums";

        /// <summary>
        /// The multistate labels search pattern.
        /// </summary>
        private const string LABEL_FILES_SEARCH_PATTERN = "descr*.csv";

        /// <summary>
        /// The default language.
        /// </summary>
        private const string DEFAULT_LANGUAGE = "en-US";

        /// <summary>
        /// Collection of visibility parameters.
        /// </summary>
        private readonly List<Parameter> visibilityParameters = new List<Parameter>();

        /// <summary>
        /// Value that indicates the first monitoring of the workspace has been completed.
        /// </summary>
        private bool firstMonitoringCompleted;

        /// <summary>
        /// Map of parameters with alarms parameters in the workspace.
        /// </summary>
        private IDictionary<int, Alarm> alarmsLogMap = new Dictionary<int, Alarm>();

        /// <summary>
        /// List of configurations removed from active workspace.
        /// </summary>
        private List<Configuration> removedConfigurations = new List<Configuration>();

        /// <summary>
        /// Command to obtain the document folder path.
        /// </summary>
        private ICommand cmdOpenDocumentFolder;

        /// <summary>
        /// Gets the cloud cache paths.
        /// </summary>
        public WorkspacePathsProvider Paths { get; } = new WorkspacePathsProvider { AppFolder = CommissioningConstants.CloudCacheDir };

        /// <summary>
        /// Gets the personal cache paths.
        /// </summary>
        public WorkspacePathsProvider PersonalPaths { get; } = new WorkspacePathsProvider { AppFolder = CommissioningConstants.PersonalDir };

        /// <summary>
        /// Gets a value that indicates the first monitoring of the workspace has been completed.
        /// </summary>
        public bool FirstMonitoringCompleted
        {
            get => firstMonitoringCompleted;
            set => SetProperty(ref firstMonitoringCompleted, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the device is connected.
        /// </summary>
        public bool IsConnectionAlive
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dynamic
        /// UI should be shown.
        /// </summary>
        public bool IsDynamicUIAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if the manual button
        /// should be shown.
        /// </summary>
        public bool IsManualAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if the configuration button
        /// should be shown.
        /// </summary>
        public bool IsConfigurationAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating if the clone button
        /// should be shown.
        /// </summary>
        public bool IsCloneAvailable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the project version read from the target.
        /// </summary>
        public string ProjectVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the OEM information read from the target.
        /// </summary>
        public CommMasterTypes.OemInfo TargetOemInfo
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the application information read from the commissioning info file.
        /// </summary>
        public ApplicationInfo ApplicationInfo
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the current product manifest.
        /// </summary>
        public ProductManifest ProductManifest
        {
            get;
            set;
        }

        /// <summary>
        /// Gets manuals on JSON document paths.
        /// </summary>
        public List<Manual> Manuals { get; } = new List<Manual>();

        /// <summary>
        /// Gets the command that opens the documents folder.
        /// </summary>
        public ICommand CmdOpenDocumentFolder => cmdOpenDocumentFolder ?? (cmdOpenDocumentFolder = new DelegateCommand(OpenDocumentFolder));

        #region DataLoad

        /// <summary>
        /// Applies default values to some parameters of configuration instance.
        /// </summary>
        /// <param name="configuration">Configuration instance.</param>
        protected override void ApplyDefaultValuesToConfiguration(Configuration configuration)
        {
            ProcessParametersOperation(() =>
            {
                foreach (var param in ActiveProfile.Parameters.Where(item => !string.IsNullOrEmpty(item.DefaultValue) && item.HasAttribute(ParameterAttributes.ConfigurationParameter)))
                {
                    param.ConfigurationValue = param.DefaultValue;
                    SetConfigurationValue(configuration, param);
                }
            });
        }
#pragma warning restore CA1502, S1067

        /// <summary>
        /// Applies a configuration, unless it is a cloned one.
        /// </summary>
        /// <param name="configuration">Configuration to apply.</param>
        /// <returns>True if the configuration was applied, false otherwise.</returns>
        protected override bool ApplyConfiguration(Configuration configuration)
        {
            if (configuration.Type == ConfigurationType.Cloned)
            {
                return false;
            }

            return base.ApplyConfiguration(configuration);
        }

        /// <summary>
        /// Method executed on Connected target.
        /// </summary>
        /// <param name="target">Connected target.</param>
        /// <param name="operation">Loading operation object with functionalities to inform of the operation progress.</param>
        /// <returns>True if the operation is completed, false on abort.</returns>
        protected override bool OnTargetConnected(RuntimeTarget target, LoadingOperation operation)
        {
            if (base.OnTargetConnected(target, operation))
            {
                LoadWorkspaceFromTargetAsync(target);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method executed on Disconnected target.
        /// </summary>
        /// <param name="target">Disconnected target.</param>
        /// <param name="operation">Loading operation object with functionalities to inform of the operation progress.</param>
        protected override void OnTargetDisconnected(RuntimeTarget target, LoadingOperation operation)
        {
            TargetOemInfo = default;
            ProjectVersion = null;

            if (Workspace.IsOpen)
            {
                CloseWorkspace();
            }

            IsConnectionAlive = false;

            base.OnTargetDisconnected(target, operation);
        }

        /// <summary>
        /// Saves the active workspace data.
        /// </summary>
        public override void SaveWorkspace()
        {
            if (!Workspace.IsOpen || !Workspace.IsModified)
            {
                return;
            }

            IEnumerable<ConfigurationData> toSave = Workspace.Save().Configurations.Where(item => item.Type == ConfigurationType.Personal || item.Type == ConfigurationType.Cloned);
            string dir = PersonalPaths.ConfigurationsFolder;

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            foreach (Configuration configuration in removedConfigurations)
            {
                string filename = $"{configuration.Name}{(configuration.Type == ConfigurationType.Cloned ? ".stclone" : ".stconfiguration")}";
                FileUtils.DeleteSafe(PathUtils.Combine(PersonalPaths.ConfigurationsFolder, filename));
            }

            foreach (ConfigurationData data in toSave)
            {
                string file = PathUtils.Combine(dir, $"{data.Name}{(data.Type == ConfigurationType.Cloned ? ".stclone" : ".stconfiguration")}");
                data.Save(file, true);
            }
        }

        /// <summary>
        /// Sets the time according to enabled manual setting.
        /// </summary>
        /// <returns>True command execution is ok, false otherwise.</returns>
        public override bool SetCurrentTime()
        {
            return SetTime(DateTime.UtcNow, TimeZoneInfo.Local, ActiveProfile);
        }

        /// <summary>
        /// Loads the selected user settings.
        /// </summary>
        protected override void LoadUserSettings()
        {
            string file = PathUtils.Combine(PersonalPaths.VersionFolder, "settings.user");
            LoadUserSettings(file);
        }

        /// <summary>
        /// Saves the selected user settings.
        /// </summary>
        protected override void SaveUserSettings()
        {
            if (Workspace == null || !Workspace.IsOpen)
            {
                return;
            }

            WorkspaceUserOptionsData data = StoreUserSettings(null);
            string file = PathUtils.Combine(PersonalPaths.VersionFolder, "settings.user");

            if (!string.IsNullOrEmpty(file))
            {
                DirectoryUtils.CreateDirIfNeeded(Path.GetDirectoryName(file));
                XmlUtils.ToXml(data).Save(file);
            }
        }

        /// <summary>
        /// Indicates whether the specified workspace configuration is read only.
        /// </summary>
        /// <param name="cfg">The configuration object.</param>
        /// <returns>True if the configuration is considered as read only.</returns>
        protected override bool IsConfigurationReadOnly(Configuration cfg)
        {
            return cfg.Type == ConfigurationType.Default || base.IsConfigurationReadOnly(cfg);
        }
#pragma warning disable CA1502, S1067

        #endregion DataLoad

        /// <summary>
        /// Method executed on Connected target (in Testa).
        /// </summary>
        /// <param name="target">Connected target.</param>
        /// <param name="operation">Loading operation object with functionalities to inform of the operation progress.</param>
        /// <returns>True if the operation is completed, false on abort.</returns>
        protected bool OnTestaTargetConnected(RuntimeTarget target, LoadingOperation operation)
        {
            if (base.OnTargetConnected(target, operation))
            {
                LoadWorkspaceFromTargetAsync(target);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method that is executed once the entire workspace is completely loaded on memory.
        /// </summary>
        public override void OnLoadCompleted()
        {
        }

        /// <summary>
        /// Closes the active workspace.
        /// </summary>
        public override void CloseWorkspace()
        {
            AskSaveWorkspace();
            CanClone = false;
            base.CloseWorkspace();

            removedConfigurations.Clear();
            alarmsLogMap.Clear();
            IsDynamicUIAvailable = false;
            IsManualAvailable = false;
            IsConfigurationAvailable = false;
            IsCloneAvailable = false;
            Manuals.Clear();
            IsSetTimeAvailable = false;
            ActiveProfile = NoProfile;
            IsConnectionAlive = false;
            ProductManifest = null;
            ProjectVersion = null;
            TargetOemInfo = default;
            ApplicationInfo = null;
            FirstMonitoringCompleted = false;
        }

        /// <summary>
        /// Method executed on activated profile.
        /// </summary>
        /// <param name="profile">Activated profile.</param>
        protected override void OnActiveProfileChanged(Profile profile)
        {
            base.OnActiveProfileChanged(profile);

            if (profile != null && profile != NoProfile)
            {
                InitializeSetTime();

                IsConfigurationAvailable = profile.Parameters.Any(p => p.HasAttribute(ParameterAttributes.ConfigurationParameter));
                IsCloneAvailable = profile.Parameters.Any(p => p.HasAttribute(ParameterAttributes.CloningParameter));
            }
        }

        /// <summary>
        /// Method executed on activated configuration.
        /// </summary>
        /// <param name="configuration">Activated configuration.</param>
        protected override void OnActiveConfigurationChanged(Configuration configuration)
        {
            CanCopyConfiguration = configuration != NoConfiguration && configuration.Type != ConfigurationType.Default && configuration.Type != ConfigurationType.Cloned;
            base.OnActiveConfigurationChanged(configuration);
        }

        /// <summary>
        /// Obtains if parameter can be editable.
        /// </summary>
        /// <param name="parameter">Parameter to check.</param>
        /// <param name="propertyName">Property name to check.</param>
        /// <returns>True can be edited, false otherwise.</returns>
        protected override bool CanEditParameter(Parameter parameter, string propertyName)
        {
            if (propertyName == nameof(Parameter.ConfigurationValue) && ActiveConfiguration != null && IsConfigurationReadOnly(ActiveConfiguration))
            {
                return false;
            }

            return base.CanEditParameter(parameter, propertyName);
        }

        /// <summary>
        /// Removes a configuration from workspace.
        /// </summary>
        /// <param name="configuration">Configuration to remove.</param>
        protected override void RemoveConfiguration(Configuration configuration)
        {
            base.RemoveConfiguration(configuration);
            removedConfigurations.Add(configuration);
        }

        /// <summary>
        /// Copies a configuration into a new one.
        /// </summary>
        /// <param name="configurationToCopy">Configuration to copy.</param>
        protected override void CopyConfiguration(Configuration configurationToCopy)
        {
            string copyName = RequestConfigurationName(configurationToCopy.Name + "_" + ComponentsStrings.Copy);

            if (copyName == null)
            {
                return;
            }

            ConfigurationData data = configurationToCopy.Save();
            var list = new List<ParameterData>();

            foreach (ParameterData item in data.Parameters)
            {
                if (ActiveProfile.GetParameter(item.Name) != null)
                {
                    list.Add(item);
                }
            }

            AddConfiguration(copyName, list, configurationToCopy.Info, ConfigurationType.Personal);
        }

        /// <summary>
        /// Method executed for exporting a configuration.
        /// </summary>
        /// <param name="configurationData">Configuration data object.</param>
        /// <param name="filePath">Exported file path.</param>
        protected override void ExportConfiguration(ConfigurationData configurationData, string filePath)
        {
            configurationData.Parameters = configurationData.Parameters.Where(p => ActiveProfile.GetParameter(p.Name) != null).ToArray();
            base.ExportConfiguration(configurationData, filePath);
        }

        /// <summary>
        /// Copies values to existing configuration.
        /// </summary>
        protected override void CopyValuesToConfiguration()
        {
            CopyValuesToConfiguration(ActiveProfile.Parameters);
        }

        /// <summary>
        /// Gets default configuration type for workspace.
        /// </summary>
        /// <returns>Default configuration type.</returns>
        protected override ConfigurationType GetDefaultConfigurationType() => ConfigurationType.Personal;

        /// <summary>
        /// Filters visible parameters by the visibility parameters and checks the specific parameter requirements by workspace type.
        /// </summary>
        /// <param name="parameters">Sequence of parameters.</param>
        /// <returns>Filtered sequence of parameters.</returns>
        protected override IEnumerable<Parameter> FilterVisibleParameters(IEnumerable<Parameter> parameters)
        {
            var availableParameters = new List<Parameter>();

            foreach (Parameter parameter in visibilityParameters)
            {
                if (parameter.Watch != null)
                {
                    parameter.Watch.ValueChanged -= OnVisibilityParameterChanged;
                }
            }

            visibilityParameters.Clear();

            foreach (Parameter item in parameters)
            {
                if (item.VisibilityParameter == null || (item.VisibilityParameter.ValueUnion.HasValue && item.VisibilityParameter.ValueUnion.Value.BOOL))
                {
                    availableParameters.Add(item);
                }

                if (item.VisibilityParameter != null)
                {
                    visibilityParameters.Add(item.VisibilityParameter);
                }
            }

            availableParameters = availableParameters.Where(item => item.Watch != null).ToList();

            foreach (Parameter parameter in visibilityParameters)
            {
                if (parameter.Watch != null)
                {
                    parameter.Watch.ValueChanged += OnVisibilityParameterChanged;
                }
            }

            return base.FilterVisibleParameters(availableParameters);
        }

        #region Load managment

        /// <summary>
        /// Loads tags of parameters.
        /// </summary>
        protected override void LoadTags()
        {
            GetOrAddTag(NoneText);
            var tagsMap = new Dictionary<string, HashSet<string>>();

            foreach (Profile profile in Workspace.Profiles)
            {
                foreach (ProfileParameter item in profile.Parameters)
                {
                    foreach (string tag in item.Data.Tags)
                    {
                        if (!tagsMap.Keys.Contains(item.Name))
                        {
                            tagsMap[item.Name] = new HashSet<string>();
                        }

                        tagsMap[item.Name].Add(tag);
                    }
                }
            }

            foreach (var item in tagsMap)
            {
                Parameter parameter = Workspace.GetParameter(item.Key);

                if (parameter != null)
                {
                    foreach (string tag in tagsMap[item.Key])
                    {
                        if (!parameter.HasTag(tag))
                        {
                            ParameterTag tagInstance = GetOrAddTag(tag);
                            parameter.Tags.Add(tagInstance);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the workspace with the concrete data.
        /// </summary>
        /// <param name="workspaceData">Data object containing the information about the workspace.</param>
        protected override Errs LoadWorkspace(WorkspaceData workspaceData)
        {
            Errs res = base.LoadWorkspace(workspaceData);

            if (res.NotOk())
            {
                return res;
            }

            LoadMultistateLabels();
            InitializeDynamicUi();
            InitializeManuals();
            InitializeLanguages();

            return Errs.Ok;
        }

        /// <summary>
        /// Raises a new thread when the target is connected to load its values on the UI.
        /// </summary>
        /// <param name="target">The connected target.</param>
        protected virtual void LoadWorkspaceFromTargetAsync(RuntimeTarget target)
        {
            var operation = new LoadingOperation(CommissioningStrings.RetrieveDevInfo, string.Format(CommissioningStrings.LoadWorkspaceTitle, 1, 4));
            LoadingService.ExecuteOperationAsync(operation, () =>
            {
                var cts = new CancellationTokenSource();
                EventHandler cancelOnConnectionEnd = (sender, e) => cts.Cancel();
                target.Master.OnConnectionClose += cancelOnConnectionEnd;
                target.Master.OnConnectionLost += cancelOnConnectionEnd;
                try
                {
                    CloseWorkspace();
                    IsConnectionAlive = true;

                    CommissioningInfo commissioningInfo = RetrieveCommissioningInfo(target, operation);

                    if (commissioningInfo == null)
                    {
                        UpdateFirmware();
                        return;
                    }

                    ApplicationInfo = commissioningInfo.Info;

                    ProfileData[] profiles = RetrieveProfiles(target, operation).Where(profileData => string.IsNullOrEmpty(ProfileMatch(profileData, commissioningInfo.Info))).ToArray();

                    string res = target.Master.GetRTOption(CommMasterTypes.RTOptions.PlatformInfo, out object result);

                    if (!string.IsNullOrEmpty(res))
                    {
                        target.Disconnect();
                        return;
                    }

                    operation.Title = string.Format(CommissioningStrings.LoadWorkspaceTitle, 2, 4);
                    operation.Message = CommissioningStrings.CheckingCloudContent;

                    TargetOemInfo = (CommMasterTypes.OemInfo)result;
                    ProjectVersion = commissioningInfo.Info.Version;

                    Guid oemId = TargetOemInfo.OV_OemID.IsValid() ? TargetOemInfo.OV_OemID : TargetOemInfo.OemId;
                    string machineCode = TargetOemInfo.OV_OemID.IsValid() ? TargetOemInfo.OV_MachineCode : TargetOemInfo.MachineCode;

                    Paths.SetProductPath(oemId, commissioningInfo.Info.Guid, commissioningInfo.Info.Version, machineCode);
                    PersonalPaths.SetProductPath(oemId, commissioningInfo.Info.Guid, commissioningInfo.Info.Version, machineCode);

                    string err = WorkspacePackageProvider.EnsureWorkspacePackage(Paths, operation, false, GetDeviceIdiom(), GetCategoryTargetToDownload(), GetCategoriesToDownload(), GetLanguagesToDownload(), GetEnvironment(), GetTenant(), GetToken());

                    if (!string.IsNullOrEmpty(err))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(err, ComponentsStrings.Error, DialogMessageType.Error, DialogButton.OK));
                    }

                    ProductManifest = ProductManifest.Load(Paths.ManifestFilePath);

                    if (CheckPackageValidity() && ProductManifest == null)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(GetMissingContentMessage(), CommissioningStrings.Error, DialogMessageType.Error, DialogButton.OK));
                        target.Disconnect();
                        return;
                    }

                    WorkspaceData workspaceData = TryGetWorkspaceData(commissioningInfo);

                    if (workspaceData == null)
                    {
                        target.Disconnect();
                        return;
                    }

                    if (!target.Master.IsConnected())
                    {
                        return;
                    }

                    if (workspaceData.Languages == null || workspaceData.Languages.Length == 0)
                    {
                        LanguageData[] embeddedLanguages = RetrieveLanguages(target, operation);
                        var languages = new List<LanguageData>(workspaceData.Languages);

                        foreach (LanguageData embeddedLanguage in embeddedLanguages)
                        {
                            if (!languages.Any(item => item.Name == embeddedLanguage.Name))
                            {
                                languages.Add(embeddedLanguage);
                            }
                        }

                        workspaceData.Languages = languages.ToArray();
                    }

                    var profilesList = new List<ProfileData>(workspaceData.Profiles);

                    foreach (ProfileData embeddedProfile in profiles)
                    {
                        if (!profilesList.Any(item => item.Name == embeddedProfile.Name))
                        {
                            profilesList.Add(embeddedProfile);
                        }
                    }

                    if (profilesList.Count == 0)
                    {
                        ProfileData customProfile = RetrieveProfile(cts.Token);

                        if (customProfile != null)
                        {
                            err = ProfileMatch(customProfile, commissioningInfo.Info);

                            if (!string.IsNullOrEmpty(err))
                            {
                                DialogService.ShowMessage(new DialogMessageSettings(err, CommissioningStrings.Error, DialogMessageType.Error, DialogButton.OK));
                                target.Disconnect();
                                return;
                            }
                            else
                            {
                                profilesList.Add(customProfile);
                            }
                        }
                    }

                    if (IsPriberoUser)
                    {
                        var priberoProfile = new ProfileData("ReservedPriberoProfile")
                        {
                            Parameters = workspaceData.Parameters
                        };

                        var readOnlyParams = workspaceData.Parameters.Where(item => item.Attributes != null && item.Attributes.Contains(ParameterAttributes.Editable) && !item.ReadOnly);

                        foreach (ParameterData param in priberoProfile.Parameters)
                        {
                            if (readOnlyParams.Contains(param))
                            {
                                param.Attributes = param.Attributes.Concat(new[] { ParameterAttributes.ConfigurationParameter }).ToArray();
                            }
                        }

                        profilesList.Add(priberoProfile);
                    }

                    if (profilesList.Count == 0)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(GetMissingContentMessage(), CommissioningStrings.Error, DialogMessageType.Error, DialogButton.OK));
                        target.Disconnect();
                        return;
                    }

                    workspaceData.Profiles = profilesList.ToArray();
                    operation.Title = string.Format(CommissioningStrings.LoadWorkspaceTitle, 3, 4);
                    operation.Message = CommissioningStrings.RetrievingDeviceLogs;

                    var timeoutTokenSource = new CancellationTokenSource();
                    var timeoutRegistration = cts.Token.Register(() => timeoutTokenSource.Cancel());
                    TaskAwaiter<GeolocationPosition> geolocationTask = IoC.Instance.Resolve<IGeolocationService>().TryGetPositionAsync(timeoutTokenSource.Token).GetAwaiter();

                    uint date = GetLastManagedTargetLogDate();

                    if (string.IsNullOrWhiteSpace(target.RetrieveLogs(commissioningInfo, true, date, operation, out DeviceLogs logsData)))
                    {
                        timeoutTokenSource.CancelAfter(3 * 1000);

                        if (logsData != null)
                        {
                            logsData.Geolocation = geolocationTask.GetResult();
                            logsData.CacheCloudLogsInfo(commissioningInfo, workspaceData.Languages, null, 0, target.Name);
                            StorePeriodicLogsOnLocalCache(commissioningInfo, logsData, target?.Master?.DeviceID.ID ?? 0);
                        }
                    }
                    else
                    {
                        timeoutTokenSource.Cancel();
                    }

                    // Without logs the position was not awaited: stop its search before the source goes.
                    timeoutRegistration.Dispose();
                    timeoutTokenSource.Cancel();
                    timeoutTokenSource.Dispose();

                    if (!target.Master.IsConnected())
                    {
                        return;
                    }

                    operation.Title = string.Format(CommissioningStrings.LoadWorkspaceTitle, 4, 4);
                    operation.Message = CommissioningStrings.OpeningWorkspace;

                    if (LoadWorkspace(workspaceData).NotOk())
                    {
                        target.Disconnect();
                        return;
                    }

                    if (!target.Master.IsConnected())
                    {
                        return;
                    }

                    LoadParametersLayout(target, false);

                    Profile profile = TryAccessToProfile(cts.Token);

                    if (profile == null)
                    {
                        target.Disconnect();
                        return;
                    }

                    ActiveProfile = profile;

                    foreach (Parameter item in Workspace.Parameters)
                    {
                        if (item.Watch != null)
                        {
                            item.Watch.IsMonitored = true;
                        }
                    }

                    EventHandler onFirstMonitoringCompleted = null;
                    onFirstMonitoringCompleted = (sender, eventArgs) =>
                    {
                        FirstMonitoringCompleted = true;
                        target.Memory.FirstMonitoringCompleted -= onFirstMonitoringCompleted;
                    };
                    target.Memory.FirstMonitoringCompleted += onFirstMonitoringCompleted;

                    OnLoadCompleted();

                    Monitoring?.Start();
                }
                catch (Exception ex)
                {
                    LoggerService.Error("Error on loading workspace", ex);
                    DialogService.ShowMessage(new DialogMessageSettings(CommissioningStrings.UnableToOpenWorkspace, CommissioningStrings.Error, DialogMessageType.Error, DialogButton.OK));
                    target.Disconnect();
                    return;
                }
                finally
                {
                    target.Master.OnConnectionClose -= cancelOnConnectionEnd;
                    target.Master.OnConnectionLost -= cancelOnConnectionEnd;
                }
            });
        }

        /// <summary>
        /// Method called when visibility parameter change.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event identificator.</param>
        private void OnVisibilityParameterChanged(object sender, WatchValue e)
        {
            ProcessParametersOperation(null);
        }
        #endregion

        #region Settings

        /// <summary>
        /// Action executed for opening the document folder in File Explorer.
        /// </summary>
        private void OpenDocumentFolder()
        {
            TaskUtils.DoAction(() =>
                {
                    PlatformService.OpenFilePath(Paths.DocumentsFolder);
                }, "OpenDocumentFolder");
        }

        #endregion

        #region Alarms

        /// <summary>
        /// Initializes the alarms of the Active Workspace.
        /// </summary>
        protected void InitializeAlarms()
        {
            // Clean the Alarm Map.
            alarmsLogMap.Clear();
            var alarmParameters = new List<Parameter>();

            foreach (ProfileParameter profileParameter in ActiveProfile.Parameters)
            {
                if (profileParameter.Attributes.Contains(ParameterAttributes.LogAlarmAttribute) ||
                    profileParameter.Attributes.Contains(ParameterAttributes.StatusAlarmAttribute) ||
                    profileParameter.Attributes.Contains(ParameterAttributes.TimeStampAlarmAttribute))
                {
                    alarmParameters.Add(profileParameter);
                }
            }

            int id = 0;
            foreach (string logAlarmGroupName in Workspace.Alarms)
            {
                var alarm = new Alarm
                {
                    Code = alarmParameters.FirstOrDefault(param => param.Attributes.Contains(ParameterAttributes.LogAlarmAttribute) && param.Name.StartsWith(logAlarmGroupName, StringComparison.OrdinalIgnoreCase)),
                    TimeStamp = alarmParameters.FirstOrDefault(param => param.Attributes.Contains(ParameterAttributes.TimeStampAlarmAttribute) && param.Name.StartsWith(logAlarmGroupName, StringComparison.OrdinalIgnoreCase)),
                    Status = alarmParameters.FirstOrDefault(param => param.Attributes.Contains(ParameterAttributes.StatusAlarmAttribute) && param.Name.StartsWith(logAlarmGroupName, StringComparison.OrdinalIgnoreCase)),
                    Id = id
                };

                alarmsLogMap.Add(alarm.Id, alarm);
                id++;
            }
        }

        /// <summary>
        /// Gets the current alarms.
        /// </summary>
        /// <returns>The active alarms.</returns>
        public IEnumerable<Alarm> GetAlarms() => alarmsLogMap.Values;

        /// <summary>
        /// Gets the active alarms.
        /// </summary>
        /// <returns>The active alarms.</returns>
        public IEnumerable<Alarm> GetActiveAlarms() => alarmsLogMap.Values.Where(alarm => alarm.Code != null && !string.IsNullOrWhiteSpace(alarm.Code.Value) && int.Parse(alarm.Code.Value) != 0)
            .OrderByDescending(alarm => alarm.TimeStamp?.Value)
            .GroupBy(alarm => alarm.Code.Value)
            .Select(g => (g.FirstOrDefault().Status?.ValueUnion?.INT == 0) ? g.FirstOrDefault() : null)
            .Where(alarm => alarm != null)
            .ToList();

        /// <summary>
        /// Gets the alarms history.
        /// </summary>
        /// <returns>The alarms history.</returns>
        public IEnumerable<Alarm> GetAlarmsHistory() => alarmsLogMap.Values.Where(alarm => alarm.Code != null && !string.IsNullOrWhiteSpace(alarm.Code.Value) && int.Parse(alarm.Code.Value) != 0)
            .OrderByDescending(alarm => alarm.TimeStamp?.Value)
            .ToList();

        /// <summary>
        /// Gets the alarm log.
        /// </summary>
        /// <param name="alarmId">The alarm Id.</param>
        /// <returns>The alarm log.</returns>
        public Alarm GetAlarmsLog(int alarmId) => alarmsLogMap[alarmId];

        /// <summary>
        /// Tries to get the alarms log.
        /// </summary>
        /// <param name="alarmId">The alarm Id.</param>
        /// <param name="alarm">The alarms log.</param>
        /// <returns>True if successfully retrieve the alarm log, false otherwise.</returns>
        public bool TryGetAlarmsLog(int alarmId, out Alarm alarm) => alarmsLogMap.TryGetValue(alarmId, out alarm);

        /// <summary>
        /// Resets all the alarms at once.
        /// </summary>
        public void ResetAlarms()
        {
            ProfileParameter resetAlarmsParameter = ActiveProfile.Parameters.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.ResetAlarmsAttribute));

            if (resetAlarmsParameter == null)
            {
                return;
            }

            Parameter oldSelectedParameter = SelectedParameter;
            SelectedParameter = resetAlarmsParameter;
            SelectedParameter.Value = new ValueUnion(true).ToText(SelectedParameter.DataKind);

            CmdParameterChanged?.Execute("Value");
            SelectedParameter = oldSelectedParameter;
        }

        /// <summary>
        /// Resets an alarm by ID.
        /// </summary>
        /// <param name="ID">The identifier.</param>
        public void ResetAlarm(int ID)
        {
        }

        /// <summary>
        /// Wipe the whole alarms history.
        /// </summary>
        public void WipeHistory()
        {
            ProfileParameter wipeHistoryParameter = ActiveProfile.Parameters.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.WipeHistoryAttribute));

            if (wipeHistoryParameter == null)
            {
                return;
            }

            Parameter oldSelectedParameter = SelectedParameter;
            SelectedParameter = wipeHistoryParameter;
            SelectedParameter.Value = new ValueUnion(true).ToText(SelectedParameter.DataKind);

            CmdParameterChanged?.Execute("Value");
            SelectedParameter = oldSelectedParameter;
        }

        #endregion Alarms

        /// <summary>
        /// Initialize manuals.
        /// </summary>
        public void InitializeManuals()
        {
            if (!Directory.Exists(Paths.DocumentsFolder))
            {
                IsManualAvailable = false;
                return;
            }

            string[] pdfFiles = Directory.GetFiles(Paths.DocumentsFolder, "*.pdf", SearchOption.AllDirectories);
            string[] htmlFiles = Directory.GetFiles(Paths.DocumentsFolder, "*index.htm", SearchOption.AllDirectories);

            if (pdfFiles.Count() == 0 && htmlFiles.Count() == 0)
            {
                IsManualAvailable = false;
                return;
            }

            Manuals.Clear();

            foreach (string item in pdfFiles)
            {
                string fileName = Path.GetFileNameWithoutExtension(item);
                Manuals.Add(new Manual { Name = fileName, Path = item, Type = Manual.ManualType.PDF });
            }

            foreach (string item in htmlFiles)
            {
                string localPath = Path.GetDirectoryName(item);
                string fileName = Path.GetFileName(localPath);

                Manuals.Add(new Manual { Name = fileName, Path = localPath, Type = Manual.ManualType.HTML });
            }

            IsManualAvailable = Manuals.Count > 0;
        }

        /// <summary>
        /// Checks if dynamic UI is available. It also gets the dynamic UI index.html.
        /// </summary>
        protected void InitializeDynamicUi()
        {
            string dynamicIndexPath = PathUtils.Combine(GetCurrentUIFolderPath(), "index.htm");

            if (File.Exists(dynamicIndexPath))
            {
                IsDynamicUIAvailable = true;
            }
        }

        /// <summary>
        /// Gets the path to the dynamic UI folder.
        /// </summary>
        /// <returns>Path to dynamic UI folder.</returns>
        public virtual string GetCurrentUIFolderPath() => Paths.UIDesktopFolder;

        /// <summary>
        /// Initializes the languages in the associated language.
        /// </summary>
        protected void InitializeLanguages()
        {
            ActiveLanguage = Workspace.GetLanguage(CultureInfo.DefaultThreadCurrentUICulture.TwoLetterISOLanguageName.ToUpperInvariant()) ?? Workspace.Languages.FirstOrDefault();
        }

        /// <summary>
        /// Loads multistate parameter's labels.
        /// </summary>
        private void LoadMultistateLabels()
        {
            try
            {
                if (!Directory.Exists(Paths.MultistateFolder))
                {
                    return;
                }

                Dictionary<string, List<string>> assocValues;

                using (StreamReader assocReader = File.OpenText(PathUtils.Combine(Paths.MultistateFolder, ASSOCIATION_FILE_NAME + ".csv")))
                {
                    var assocCsvReader = new CsvReader(assocReader);
                    assocCsvReader.Configuration.HasHeaderRecord = false;
                    assocValues = new Dictionary<string, List<string>>();

                    while (assocCsvReader.Read())
                    {
                        if (assocCsvReader.TryGetField<string>(0, out string main) && main != null)
                        {
                            assocValues.Add(main, new List<string>());

                            for (int i = 1; assocCsvReader.TryGetField<string>(i, out string assoc); i++)
                            {
                                if (assoc != null)
                                {
                                    assocValues[main].Add(assoc);
                                }
                            }
                        }
                    }
                }

                Dictionary<string, List<string>> defValues;

                using (StreamReader defReader = File.OpenText(PathUtils.Combine(Paths.MultistateFolder, DEFINITION_FILE_NAME + ".csv")))
                {
                    var defCsvReader = new CsvReader(defReader);
                    defCsvReader.Configuration.HasHeaderRecord = false;
                    defValues = new Dictionary<string, List<string>>();

                    while (defCsvReader.Read())
                    {
                        if (defCsvReader.TryGetField<string>(0, out string main) && main != null)
                        {
                            defValues.Add(main, new List<string>());

                            for (int i = 1; defCsvReader.TryGetField<string>(i, out string def); i++)
                            {
                                if (def != null)
                                {
                                    defValues[main].Add(def);
                                }
                            }
                        }
                    }
                }

                Directory.GetFiles(Paths.MultistateFolder, LABEL_FILES_SEARCH_PATTERN).ForEach(file =>
                {
                    string lang = Path.GetFileNameWithoutExtension(file);
                    lang = lang.Contains("_") ? lang.Split('_').Last() : "DEFAULT";

                    using (StreamReader defReader = File.OpenText(file))
                    {
                        var csvReader = new CsvReader(defReader);

                        while (csvReader.Read())
                        {
                            if (csvReader.TryGetField<string>(0, out string main) && main != null)
                            {
                                if (assocValues.ContainsKey(main))
                                {
                                    List<Parameter> parameters = Workspace.Parameters.Where(param => assocValues[main].Contains(param.Name)).ToList();

                                    if (parameters != null && parameters.Count != 0)
                                    {
                                        var localizedLabels = new Dictionary<string, string>();

                                        for (int i = 1; csvReader.TryGetField<string>(i, out string label); i++)
                                        {
                                            if (label != null)
                                            {
                                                localizedLabels.Add(defValues[main].ElementAt(i - 1), label);
                                            }
                                        }

                                        parameters.ForEach(p =>
                                        {
                                            p.IsMultistate = true;
                                            p.MultistateLabels.Add(lang, localizedLabels);
                                        });
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch
            {
            }
        }

        #region Workspace data retrieval

        /// <summary>
        /// Gets the device idiom.
        /// </summary>
        /// <returns>The device idiom.</returns>
        public virtual string GetDeviceIdiom() => DESKTOP_IDIOM;

        /// <summary>
        /// Gets the category target to download.
        /// </summary>
        /// <returns>The category target.</returns>
        public virtual string GetCategoryTargetToDownload() => CATEGORY_TARGET;

        /// <summary>
        /// Gets the categories to download.
        /// </summary>
        /// <returns>The categories to download.</returns>
        public virtual string[] GetCategoriesToDownload() => new[] { WorkspacePackageProvider.CATEGORY_CLONING, WorkspacePackageProvider.CATEGORY_CONFIGURATIONS, WorkspacePackageProvider.CATEGORY_I18N, WorkspacePackageProvider.CATEGORY_PROFILES, WorkspacePackageProvider.CATEGORY_VARIABLES_MODEL };

        /// <summary>
        /// Gets the languages to download.
        /// </summary>
        /// <returns>The languages to download.</returns>
        public virtual string[] GetLanguagesToDownload() => ApplicationOptions.AvailableLanguages.Values.Select(lang => lang.Split('-').First()).ToArray();

        /// <summary>
        /// Gets the environment.
        /// </summary>
        /// <returns>The environment.</returns>
        public virtual string GetEnvironment() => null;

        /// <summary>
        /// Gets the tenant.
        /// </summary>
        /// <returns>The tenant.</returns>
        public virtual string GetTenant() => null;

        /// <summary>
        /// Gets the token.
        /// </summary>
        /// <returns>The token.</returns>
        public virtual string GetToken() => null;

        /// <summary>
        /// Checks the validity of the package.
        /// </summary>
        /// <returns>True if the package is valid and we can continue, false otherwise.</returns>
        public virtual bool CheckPackageValidity() => false;

        /// <summary>
        /// Gets the last managed target log date.
        /// </summary>
        /// <returns>Last device log date.</returns>
        public virtual uint GetLastManagedTargetLogDate() => 0;

        /// <summary>
        /// Stores the logs periodically on local cache.
        /// </summary>
        /// <param name="commissioningInfo">The commissioning info instance.</param>
        /// <param name="deviceLogs">The logs of the connected device.</param>
        /// <param name="serialNumber">The target serial number.</param>
        public virtual void StorePeriodicLogsOnLocalCache(CommissioningInfo commissioningInfo, DeviceLogs deviceLogs, ulong serialNumber)
        {
        }

        /// <summary>
        /// Clears the old logs locally cached, according to the implementation and the user options.
        /// </summary>
        public virtual void ClearOldCachedLogs()
        {
        }

        /// <summary>
        /// Generates a default configuration name.
        /// </summary>
        /// <returns>The generated configuration name.</returns>
        public virtual string GenerateDefaultConfigurationName() => string.Empty;

        /// <summary>
        /// Gets the missing content message.
        /// </summary>
        /// <returns>The missing content message.</returns>
        public virtual string GetMissingContentMessage() => CommissioningStrings.MissingDataForTargetCommunication;

        /// <summary>
        /// Loads configuration items from the cached and personal product configuration folders.
        /// </summary>
        /// <returns>The loaded configurations.</returns>
        protected virtual ConfigurationData[] LoadConfigurations()
        {
            var configs = new List<ConfigurationData>();

            if (Directory.Exists(Paths.ConfigurationsFolder))
            {
                string[] cfgFiles = Directory.GetFiles(Paths.ConfigurationsFolder, "*.stconfiguration");
                string[] cloneFiles = Directory.GetFiles(Paths.ConfigurationsFolder, "*.stclone");

                foreach (string cfgFile in cfgFiles.Union(cloneFiles))
                {
                    ConfigurationData config = SecuredData<ConfigurationData>.Load(cfgFile);
                    configs.Add(config);
                }
            }

            if (Directory.Exists(PersonalPaths.ConfigurationsFolder))
            {
                string[] cfgFilesPersonal = Directory.GetFiles(PersonalPaths.ConfigurationsFolder, "*.stconfiguration");
                string[] cloneFilesPersonal = Directory.GetFiles(PersonalPaths.ConfigurationsFolder, "*.stclone");

                foreach (string cfgFile in cfgFilesPersonal.Union(cloneFilesPersonal))
                {
                    ConfigurationData config = SecuredData<ConfigurationData>.Load(cfgFile);
                    configs.Add(config);
                }
            }

            return configs.ToArray();
        }

        /// <summary>
        /// Loads profiles files that are in the cached product profiles folder.
        /// </summary>
        /// <param name="commissioningInfo">The commissioning info instance.</param>
        /// <returns>The loaded profiles.</returns>
        protected virtual ProfileData[] LoadProfiles(CommissioningInfo commissioningInfo)
        {
            var profiles = new List<ProfileData>();

            if (Directory.Exists(Paths.ProfilesFolder))
            {
                foreach (string profilePath in Directory.GetFiles(Paths.ProfilesFolder, "*.stprofile"))
                {
                    ProfileData profile = SecuredData<ProfileData>.Load(profilePath);

                    if (string.IsNullOrEmpty(ProfileMatch(profile, commissioningInfo.Info)))
                    {
                        profiles.Add(profile);
                    }
                }
            }

            return profiles.ToArray();
        }

        /// <summary>
        /// Loads language files that are in the cached product localizations folder.
        /// </summary>
        /// <returns>The loaded languages.</returns>
        protected virtual LanguageData[] LoadLanguages()
        {
            var languages = new List<LanguageData>();

            if (Directory.Exists(Paths.LocalizationsFolder))
            {
                string localizationFilePath = Directory.GetFiles(Paths.LocalizationsFolder, "*.sti18n").FirstOrDefault();

                if (localizationFilePath != null)
                {
                    foreach (LanguageData language in InternationalizationData.Load(localizationFilePath).Languages)
                    {
                        languages.Add(language);
                    }
                }
            }

            return languages.ToArray();
        }
        #endregion

        /// <summary>
        /// Toggles the configuration comparing mode.
        /// </summary>
        protected override void ToggleCfgComparingMode()
        {
            ToggleCfgComparingMode(ActiveProfile);
        }

        /// <summary>
        /// Initializes SetTime.
        /// </summary>
        protected override void InitializeSetTime()
        {
            IsSetTimeAvailable = false;

            if (ActiveProfile != null && ActiveProfile != NoProfile)
            {
                IEnumerable<ParameterAttributes> availableAttributes = ActiveProfile.Parameters.Where(p => p.Watch != null).SelectMany(p => p.Attributes);
                IsSetTimeAvailable = availableAttributes.Contains(ParameterAttributes.YearMonthParameter) && availableAttributes.Contains(ParameterAttributes.DayHourParameter) && availableAttributes.Contains(ParameterAttributes.MinSecParameter);
            }
        }

        /// <summary>
        /// Sets a parameter value.
        /// </summary>
        /// <param name="parameter">The parameter instance.</param>
        /// <param name="newValue">The new parameter value.</param>
        public void SetParameterValue(Parameter parameter, string newValue)
        {
            if ((parameter == null) || (newValue == null))
            {
                return;
            }

            TaskUtils.DoAction(
                () =>
                {
                    if (parameter is ProfileParameter profileParameter)
                    {
                        SetParameterValue(profileParameter, newValue);
                        return;
                    }

                    string oldValue = parameter.Value;
                    parameter.Value = newValue;

                    if (string.IsNullOrWhiteSpace(parameter.GetPropertyError(nameof(Parameter.Value))))
                    {
                        if (parameter.Value != oldValue)
                        {
                            lock (this)
                            {
                                SelectedParameter = parameter;
                                CmdParameterChanged?.Execute(nameof(Parameter.Value));
                            }
                        }
                    }
                    else
                    {
                        parameter.Value = oldValue;
                    }
                }, "SetParameterValue");
        }

        private void SetParameterValue(ProfileParameter parameter, string newValue)
        {
            string oldValue = parameter.Value;
            parameter.Value = newValue;

            if (!string.IsNullOrWhiteSpace(parameter.GetPropertyError(nameof(Parameter.Value))))
            {
                parameter.Value = oldValue;
                return;
            }

            lock (this)
            {
                SelectedParameter = parameter;
                CmdParameterChanged?.Execute(nameof(Parameter.Value));
                SelectedParameter = null;
            }
        }

        /// <summary>
        /// Checks if the profile is valid for the given application.
        /// </summary>
        /// <param name="profile">The profile info.</param>
        /// <param name="info">The project info.</param>
        /// <returns>An error message if the profile doesn't match with the project info, null otherwise.</returns>
        protected string ProfileMatch(ProfileData profile, ApplicationInfo info)
        {
            if (profile.Info == null || !profile.Info.Guid.Equals(info.Guid))
            {
                return CommissioningStrings.ProfileInvalidForApplication;
            }

            return null;
        }
        /// <summary>
        /// Asks to the user for a password and tries to login as administrator or operator if the password is correct.
        /// </summary>
        /// <param name="token">The cancellation token, if it's required.</param>
        /// <returns>The logged admin profile, or null if something went wrong.</returns>
        protected Profile TryAccessToProfile(CancellationToken? token = null)
        {
            Profile profile = null;

            do
            {
                profile = SelectProfile(out string password, token);

                if (profile == null)
                {
                    break;
                }

                if (profile.Password != null && password == null)
                {
                    profile = null;
                    continue;
                }

                if (profile.Password != null)
                {
                    string err = profile.Password.ParseAndConvertValue(password, out ValueUnion value);
                    ValueUnion? passwordValue = TryReadParameterValue(profile.Password);
                    if (!string.IsNullOrEmpty(err) || !passwordValue.HasValue || !passwordValue.Equals(value))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(CommissioningStrings.WrongPassword, CommissioningStrings.AccessDenied, DialogMessageType.Error, DialogButton.OK, token));
                        profile = null;
                    }
                }
            }
            while (profile == null);

            return profile;
        }

        /// <summary>
        /// Lets the user browse for a profile file.
        /// </summary>
        /// <param name="token">The cancellation token, if it's required.</param>
        /// <returns>The loaded profile data, or null if no file was selected.</returns>
        protected virtual ProfileData RetrieveProfile(CancellationToken? token = null)
        {
            string profilesFolder = PathUtils.Combine(PlatformService.DocumentsDirectory, "Profiles");
            string[] files = DialogService.BrowseFile(new DialogFileSettings(CommissioningStrings.OpenProfile, null, ".stprofile", CommissioningStrings.Profile, profilesFolder, false));

            if (files == null || files.Length == 0 || string.IsNullOrEmpty(files[0]))
            {
                return null;
            }

            return SecuredData<ProfileData>.Load(files[0]);
        }

        /// <summary>
        /// Selects the most proper profile for the connected target.
        /// </summary>
        /// <returns>The profile instance.</returns>
        protected virtual Profile SelectProfile(out string password, CancellationToken? token = null)
        {
            password = null;

            Profile profile = Workspace.Profiles.FirstOrDefault();

            if (Workspace.Profiles.Count > 1 || profile?.Password != null)
            {
                var vm = new ProfileLoginViewModel
                {
                    Profiles = Workspace.Profiles.ToArray(),
                    Title = CommissioningStrings.ProfileSelection,
                    SelectedProfile = profile
                };

                if (vm.AppearDialog() != DialogResult.OK)
                {
                    DialogService.ShowMessage(new DialogMessageSettings(CommissioningStrings.LoginCanceled, CommissioningStrings.AccessDenied, DialogMessageType.Error, DialogButton.OK, token));
                    return null;
                }
                else
                {
                    profile = vm.SelectedProfile;
                    if (profile.Password != null)
                    {
                        password = vm.Password;
                    }
                }
            }

            return profile;
        }

        /// <summary>
        /// Shows a message to the user informing that a firmware update of the device is mandatory.
        /// </summary>
        protected virtual void UpdateFirmware()
        {
            DialogService.ShowMessage(new DialogMessageSettings(CommissioningStrings.UpdateFirmwareMandatory, CommissioningStrings.AccessDenied, DialogMessageType.Info, DialogButton.OK));
        }

        /// <summary>
        /// Gets the workspace data, depending on the application.
        /// </summary>
        /// <param name="commissioningInfo">The commissioning info instance.</param>
        /// <returns>The workspace data instance with the information of the workspace.</returns>
        protected WorkspaceData TryGetWorkspaceData(CommissioningInfo commissioningInfo)
        {
            if (commissioningInfo == null)
            {
                return null;
            }

            // Load parameters from cloning manager parameters file.
            string cloningFilePath = PathUtils.Combine(Paths.CloningFolder, "Parameters.xml");

            if (Directory.Exists(Paths.CloningFolder) && File.Exists(cloningFilePath))
            {
                CanClone = true;
                ProfileData profileData = SecuredData<ProfileData>.Load(cloningFilePath);

                // Attributes added to those parameters.
                foreach (ParameterData profileParamData in profileData.Parameters)
                {
                    ParameterInfo commissioningParam = commissioningInfo.GetParameter(profileParamData.Name);

                    if (commissioningParam != null)
                    {
                        commissioningParam.Attributes |= (uint)ParameterAttributes.CloningParameter;
                    }
                }
            }

            return commissioningInfo.ToWorkspaceData(ProductManifest?.PackageMeaningufulName, LoadLanguages(), LoadProfiles(commissioningInfo), LoadConfigurations());
        }

        /// <summary>
        /// Tries to read a value from a parameter.
        /// </summary>
        /// <param name="parameter">The parameter instance.</param>
        /// <returns>The read value, or null if could not be read.</returns>
        protected ValueUnion? TryReadParameterValue(Parameter parameter)
        {
            if (parameter.Watch == null)
            {
                return null;
            }

            if (parameter.Watch.Read(out ValueUnion? value))
            {
                return value;
            }
            else
            {
                return null;
            }
        }
    }
}
