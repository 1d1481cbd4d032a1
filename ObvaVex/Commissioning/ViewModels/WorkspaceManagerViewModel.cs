namespace ObvaVex.Commissioning.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Input;
    using ObvaVex.Commissioning.BusinessModels;
    using ObvaVex.Commissioning.DataModels;
    using ObvaVex.Commissioning.Resources;
    using ObvaVex.Commissioning.Services;
    using ObvaVex.Communication;
    using ObvaVex.Components.Commands;
    using ObvaVex.Components.Services;
    using ObvaVex.Components.ViewModels;
    using ObvaVex.InternalErrors;
    using ObvaVex.Targeting;
    using ObvaVex.Targeting.DataLogs;
    using ObvaVex.Targeting.Services;
    using ObvaVex.Utils;

    /// <summary>
    /// Workspace Manager View model: the workspace of the connected device, its active profile and
    /// configuration, the visible parameters and the writing of their values to the device.
    /// </summary>
    public abstract class WorkspaceManagerViewModel : BaseServicesViewModel
    {
        /// <summary>
        /// The profile that is active while no workspace is open.
        /// </summary>
        public static readonly Profile NoProfile = new Profile(null, string.Empty, new ProfileParameter[0]);

        /// <summary>
        /// The configuration that is active while none is chosen.
        /// </summary>
        public static readonly Configuration NoConfiguration = new Configuration(new ConfigurationData { Name = string.Empty }, null);

        private Profile activeProfile = NoProfile;
        private Configuration activeConfiguration = NoConfiguration;
        private Parameter selectedParameter;
        private LanguageData activeLanguage;
        private bool isCfgComparingMode;
        private ICommand cmdParameterChanged;
        private ICommand cmdAddConfiguration;
        private ICommand cmdCopyConfiguration;
        private ICommand cmdRemoveConfiguration;
        private ICommand cmdApplyConfiguration;
        private ICommand cmdExportConfiguration;
        private ICommand cmdCopyValuesToConfiguration;
        private ICommand cmdToggleCfgComparingMode;
        private ITargetsManager targetsManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceManagerViewModel"/> class, which
        /// opens the workspace of each device that the targets manager connects.
        /// </summary>
        protected WorkspaceManagerViewModel()
        {
            TargetsManager.TargetConnected += (sender, target) => OnTargetConnected(target, new LoadingOperation());
            TargetsManager.TargetDisconnected += (sender, target) => OnTargetDisconnected(target, new LoadingOperation());
        }

        #region Services

        public ITargetsManager TargetsManager => targetsManager ?? (targetsManager = IoC.Instance.Resolve<ITargetsManager>());

        public LoggerService LoggerService { get; } = new LoggerService();

        #endregion

        #region State

        /// <summary>
        /// Gets the open workspace.
        /// </summary>
        public Workspace Workspace { get; } = new Workspace();

        /// <summary>
        /// Gets or sets the active profile.
        /// </summary>
        public Profile ActiveProfile
        {
            get => activeProfile;
            set
            {
                if (SetProperty(ref activeProfile, value ?? NoProfile))
                {
                    OnActiveProfileChanged(activeProfile);
                }
            }
        }

        /// <summary>
        /// Gets or sets the active configuration.
        /// </summary>
        public Configuration ActiveConfiguration
        {
            get => activeConfiguration;
            set
            {
                if (SetProperty(ref activeConfiguration, value ?? NoConfiguration))
                {
                    OnActiveConfigurationChanged(activeConfiguration);
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected parameter, which <see cref="CmdParameterChanged"/> writes.
        /// </summary>
        public Parameter SelectedParameter
        {
            get => selectedParameter;
            set => SetProperty(ref selectedParameter, value);
        }

        /// <summary>
        /// Gets or sets the language of the texts of the workspace.
        /// </summary>
        public LanguageData ActiveLanguage
        {
            get => activeLanguage;
            set => SetProperty(ref activeLanguage, value);
        }

        /// <summary>
        /// Gets the parameters of the active profile that are shown.
        /// </summary>
        public BindingList<Parameter> VisibleParameters { get; } = new BindingList<Parameter>();

        /// <summary>
        /// Gets the tags of the parameters of the workspace.
        /// </summary>
        public ObservableCollection<ParameterTag> AvailableTags { get; } = new ObservableCollection<ParameterTag>();

        /// <summary>
        /// Gets the name of the tag of the parameters that have none.
        /// </summary>
        public string NoneText => CommissioningStrings.NoneTag;

        /// <summary>
        /// Gets the monitoring of the connected device, if any.
        /// </summary>
        public TargetMemory Monitoring => TargetsManager.ActiveTarget?.Memory;

        /// <summary>
        /// Gets or sets the identity of the connected device.
        /// </summary>
        public DeviceInfoData DeviceInfo { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the values of the parameters are being refreshed
        /// until the first monitoring of the device completes.
        /// </summary>
        public bool IsRefreshing { get; set; }

        /// <summary>
        /// Gets a value indicating whether the user is the advanced (Pribero) user.
        /// </summary>
        public virtual bool IsPriberoUser => false;

        /// <summary>
        /// Gets or sets a value indicating whether the device clock can be set.
        /// </summary>
        public bool IsSetTimeAvailable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the device can be cloned.
        /// </summary>
        public bool CanClone { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the active configuration can be copied.
        /// </summary>
        public bool CanCopyConfiguration { get; set; }

        /// <summary>
        /// Gets a value indicating whether only the parameters whose device value differs from the
        /// active configuration are shown.
        /// </summary>
        public bool IsCfgComparingMode
        {
            get => isCfgComparingMode;
            private set => SetProperty(ref isCfgComparingMode, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Gets the command that writes the property (Value or ConfigurationValue) named by its
        /// argument of the selected parameter: the value to the device, the configuration value to
        /// the active configuration.
        /// </summary>
        public ICommand CmdParameterChanged => cmdParameterChanged ?? (cmdParameterChanged = new DelegateCommand<string>(OnParameterChanged));

        /// <summary>
        /// Gets the command that adds a configuration of the default values.
        /// </summary>
        public ICommand CmdAddConfiguration => cmdAddConfiguration ?? (cmdAddConfiguration = new DelegateCommand(ExecuteAddConfiguration));

        /// <summary>
        /// Gets the command that copies the configuration given (or the active one).
        /// </summary>
        public ICommand CmdCopyConfiguration => cmdCopyConfiguration ?? (cmdCopyConfiguration = new DelegateCommand<Configuration>(cfg => CopyConfiguration(cfg ?? ActiveConfiguration)));

        /// <summary>
        /// Gets the command that removes the configuration given (or the active one).
        /// </summary>
        public ICommand CmdRemoveConfiguration => cmdRemoveConfiguration ?? (cmdRemoveConfiguration = new DelegateCommand<Configuration>(cfg => RemoveConfiguration(cfg ?? ActiveConfiguration)));

        /// <summary>
        /// Gets the command that writes the values of the configuration given (or the active one) to the device.
        /// </summary>
        public ICommand CmdApplyConfiguration => cmdApplyConfiguration ?? (cmdApplyConfiguration = new DelegateCommand<Configuration>(cfg => ApplyConfiguration(cfg ?? ActiveConfiguration)));

        /// <summary>
        /// Gets the command that exports the active configuration to a file that the user chooses.
        /// </summary>
        public ICommand CmdExportConfiguration => cmdExportConfiguration ?? (cmdExportConfiguration = new DelegateCommand(ExecuteExportConfiguration));

        /// <summary>
        /// Gets the command that copies the device values into the active configuration.
        /// </summary>
        public ICommand CmdCopyValuesToConfiguration => cmdCopyValuesToConfiguration ?? (cmdCopyValuesToConfiguration = new DelegateCommand(CopyValuesToConfiguration));

        /// <summary>
        /// Gets the command that toggles the comparing of the device values with the active configuration.
        /// </summary>
        public ICommand CmdToggleCfgComparingMode => cmdToggleCfgComparingMode ?? (cmdToggleCfgComparingMode = new DelegateCommand(ToggleCfgComparingMode));

        #endregion

        #region Workspace

        /// <summary>
        /// Saves the active workspace data.
        /// </summary>
        public virtual void SaveWorkspace()
        {
            Workspace.IsModified = false;
        }

        /// <summary>
        /// Sets the device clock to the current time.
        /// </summary>
        /// <returns>True if the time was written.</returns>
        public virtual bool SetCurrentTime() => false;

        /// <summary>
        /// Closes the active workspace.
        /// </summary>
        public virtual void CloseWorkspace()
        {
            SaveUserSettings();
            IsCfgComparingMode = false;
            SelectedParameter = null;
            ActiveConfiguration = NoConfiguration;
            ActiveProfile = NoProfile;
            ActiveLanguage = null;
            Workspace.Clear();
            AvailableTags.Clear();
            VisibleParameters.Clear();
        }

        /// <summary>
        /// Asks the user whether to save the modified workspace, and saves it.
        /// </summary>
        protected virtual void AskSaveWorkspace()
        {
            if (Workspace.IsOpen && Workspace.IsModified &&
                DialogService.ShowMessage(new DialogMessageSettings(CommissioningStrings.SaveChanges, CommissioningStrings.Configuration, DialogMessageType.Question, DialogButton.YesNo)) == DialogResult.Yes)
            {
                SaveWorkspace();
            }
        }

        /// <summary>
        /// Opens the workspace of the data: its parameters, profiles, configurations, languages and tags.
        /// </summary>
        /// <param name="workspaceData">Data object containing the information about the workspace.</param>
        /// <returns>Ok, or the reason the workspace could not be opened.</returns>
        protected virtual Errs LoadWorkspace(WorkspaceData workspaceData)
        {
            if (workspaceData?.Parameters == null)
            {
                return Errs.InvalidData;
            }

            Workspace.Clear();
            Workspace.Name = workspaceData.Name;
            Workspace.Info = workspaceData.Info;
            Workspace.Layouts.AddRange(workspaceData.Layouts ?? new CommissioningLayoutInfo[0]);
            Workspace.Languages.AddRange(workspaceData.Languages ?? new LanguageData[0]);
            Workspace.Parameters.AddRange(workspaceData.Parameters.Select(data => new Parameter(this, data)));

            foreach (Parameter parameter in Workspace.Parameters.Where(item => item.Visibility != null))
            {
                parameter.VisibilityParameter = Workspace.GetParameter(parameter.Visibility);
            }

            foreach (ProfileData profileData in workspaceData.Profiles ?? new ProfileData[0])
            {
                IEnumerable<ProfileParameter> parameters = (profileData.Parameters ?? new ParameterData[0])
                    .Select(data => new { Parameter = Workspace.GetParameter(data.Name), Data = data })
                    .Where(item => item.Parameter != null)
                    .Select(item => new ProfileParameter(item.Parameter, item.Data));

                Workspace.Profiles.Add(new Profile(this, profileData.Name, parameters) { Password = string.IsNullOrEmpty(profileData.Password) ? null : Workspace.GetParameter(profileData.Password) });
            }

            foreach (ConfigurationData configurationData in workspaceData.Configurations ?? new ConfigurationData[0])
            {
                Workspace.Configurations.Add(new Configuration(configurationData, Workspace));
            }

            LoadTags();
            Workspace.IsOpen = true;
            LoadUserSettings();
            return Errs.Ok;
        }

        /// <summary>
        /// Loads the tags of the parameters.
        /// </summary>
        protected virtual void LoadTags()
        {
            foreach (Parameter parameter in Workspace.Parameters)
            {
                foreach (string tag in parameter.Data.Tags ?? new string[0])
                {
                    if (!parameter.HasTag(tag))
                    {
                        parameter.Tags.Add(GetOrAddTag(tag));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the available tag of that name, adding it if needed.
        /// </summary>
        protected ParameterTag GetOrAddTag(string name)
        {
            ParameterTag tag = AvailableTags.FirstOrDefault(item => item.Name == name);

            if (tag == null)
            {
                tag = new ParameterTag(name);
                tag.PropertyChanged += (sender, e) => ProcessParametersOperation();
                AvailableTags.Add(tag);
            }

            return tag;
        }

        /// <summary>
        /// Runs an operation on the parameters, then updates the visible parameters.
        /// </summary>
        /// <param name="action">The operation, if any.</param>
        protected void ProcessParametersOperation(Action action = null)
        {
            action?.Invoke();

            List<Parameter> visible = FilterVisibleParameters(ActiveProfile.Parameters).ToList();
            VisibleParameters.RaiseListChangedEvents = false;
            VisibleParameters.Clear();
            visible.ForEach(VisibleParameters.Add);
            VisibleParameters.RaiseListChangedEvents = true;
            VisibleParameters.ResetBindings();
        }

        /// <summary>
        /// Filters the parameters by the enabled tags (a parameter without tags has the none tag),
        /// and while comparing, by their difference from the active configuration.
        /// </summary>
        /// <param name="parameters">Sequence of parameters.</param>
        /// <returns>Filtered sequence of parameters.</returns>
        protected virtual IEnumerable<Parameter> FilterVisibleParameters(IEnumerable<Parameter> parameters)
        {
            List<ParameterTag> enabled = AvailableTags.Where(tag => tag.Enabled).ToList();

            if (enabled.Count > 0)
            {
                parameters = parameters.Where(item => item.Tags.Any(enabled.Contains) || (item.Tags.Count == 0 && enabled.Any(tag => tag.Name == NoneText)));
            }

            if (IsCfgComparingMode)
            {
                parameters = parameters.Where(item => item.ConfigurationValue != null && item.ConfigurationValue != item.Value);
            }

            return parameters;
        }

        /// <summary>
        /// Method executed on activated profile.
        /// </summary>
        /// <param name="profile">Activated profile.</param>
        protected virtual void OnActiveProfileChanged(Profile profile)
        {
            ProcessParametersOperation();
        }

        #endregion

        #region Parameters

        /// <summary>
        /// Obtains if a property of a parameter can be edited.
        /// </summary>
        /// <param name="parameter">Parameter to check.</param>
        /// <param name="propertyName">Property name to check.</param>
        /// <returns>True can be edited, false otherwise.</returns>
        protected virtual bool CanEditParameter(Parameter parameter, string propertyName)
        {
            if (propertyName == nameof(Parameter.ConfigurationValue))
            {
                return ActiveConfiguration != NoConfiguration;
            }

            return !parameter.ReadOnly && parameter.Watch != null;
        }

        private void OnParameterChanged(string propertyName)
        {
            Parameter parameter = SelectedParameter;

            if (parameter == null || !CanEditParameter(parameter, propertyName) || !string.IsNullOrEmpty(parameter.GetPropertyError(propertyName)))
            {
                return;
            }

            if (propertyName == nameof(Parameter.ConfigurationValue))
            {
                SetConfigurationValue(ActiveConfiguration, parameter);
                return;
            }

            parameter.ParseAndConvertValue(parameter.Value, out ValueUnion value);
            WriteValue(parameter, value);
        }

        /// <summary>
        /// Writes a value of a parameter to the device; the parameter stays modified until the
        /// device gives the value back, and gets its device value again if the write fails.
        /// </summary>
        private bool WriteValue(Parameter parameter, ValueUnion value)
        {
            parameter.IsModified = true;
            parameter.ValueUnion = value;

            if (parameter.Watch.Write(value))
            {
                return true;
            }

            parameter.IsModified = false;
            parameter.ValueUnion = parameter.SavedValue;
            return false;
        }

        /// <summary>
        /// Creates the watch of each parameter that the device memory layout of the target holds.
        /// </summary>
        /// <param name="target">The connected target.</param>
        /// <param name="monitor">Whether the parameters are monitored at once.</param>
        protected void LoadParametersLayout(RuntimeTarget target, bool monitor)
        {
            List<CommissioningLayoutInfo> layouts = Workspace.Layouts.Where(layout => layout.Type == target.Master.LayoutType).ToList();

            foreach (Parameter parameter in Workspace.Parameters)
            {
                var layout = layouts.Select(item => item.GetParameter(parameter.Name)).FirstOrDefault(item => item != null);

                if (layout != null)
                {
                    parameter.Watch = target.Master.CreateWatch(parameter.Data.ConvertParameter(), layout);
                    parameter.Watch.IsMonitored = monitor;
                }
            }
        }

        /// <summary>
        /// Tells whether the device clock can be set through the profile: it holds the three clock
        /// parameters on the device.
        /// </summary>
        public bool CanSetTime(Profile profile)
        {
            List<ParameterAttributes> attributes = profile.Parameters.Where(item => item.Watch != null).SelectMany(item => item.Attributes).ToList();
            return new[] { ParameterAttributes.YearMonthParameter, ParameterAttributes.DayHourParameter, ParameterAttributes.MinSecParameter }.All(attributes.Contains);
        }

        /// <summary>
        /// Tells whether the profile shows a unit that another zone of units shows otherwise.
        /// </summary>
        public bool CanChangeUoM(Profile profile)
        {
            IList<ConversionZone> zones = IoC.Instance.Resolve<ConversionService>().AvailableZones;
            return profile.Parameters.Any(item => item.UoM != null && zones.Any(zone => zone.Symbols.ContainsKey(item.UoM)));
        }

        /// <summary>
        /// Initializes whether the device clock can be set.
        /// </summary>
        protected virtual void InitializeSetTime()
        {
            IsSetTimeAvailable = false;
        }

        /// <summary>
        /// Writes a time, as the local time of the zone, to the clock parameters of the profile:
        /// each holds two two-digit fields as high * 100 + low (year of the century and month,
        /// day and hour, minute and second).
        /// </summary>
        /// <returns>True if the three parameters were written.</returns>
        protected bool SetTime(DateTime utc, TimeZoneInfo timeZone, Profile profile)
        {
            DateTime local = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), timeZone);
            var fields = new Dictionary<ParameterAttributes, long>
            {
                [ParameterAttributes.YearMonthParameter] = ((local.Year % 100) * 100) + local.Month,
                [ParameterAttributes.DayHourParameter] = (local.Day * 100) + local.Hour,
                [ParameterAttributes.MinSecParameter] = (local.Minute * 100) + local.Second,
            };
            var parameters = fields.Keys.Select(attribute => profile.Parameters.FirstOrDefault(item => item.Watch != null && item.HasAttribute(attribute))).ToList();

            return parameters.All(item => item != null) && parameters.Select((item, index) => WriteValue(item, new ValueUnion(fields.Values.ElementAt(index)))).ToList().All(done => done);
        }

        #endregion

        #region Target

        /// <summary>
        /// Method executed on Connected target.
        /// </summary>
        /// <param name="target">Connected target.</param>
        /// <param name="operation">Loading operation object with functionalities to inform of the operation progress.</param>
        /// <returns>True if the target can be worked on, false on abort.</returns>
        protected virtual bool OnTargetConnected(RuntimeTarget target, LoadingOperation operation) => target.Master.IsConnected();

        /// <summary>
        /// Method executed on Disconnected target.
        /// </summary>
        /// <param name="target">Disconnected target.</param>
        /// <param name="operation">Loading operation object with functionalities to inform of the operation progress.</param>
        protected virtual void OnTargetDisconnected(RuntimeTarget target, LoadingOperation operation)
        {
        }

        /// <summary>
        /// Reads the commissioning model of the target.
        /// </summary>
        /// <returns>The model, or null if the device holds none (its firmware is too old).</returns>
        protected CommissioningInfo RetrieveCommissioningInfo(RuntimeTarget target, LoadingOperation operation)
            => string.IsNullOrEmpty(target.Master.ReadCommissioningInfo(out CommissioningInfo info, operation)) ? info : null;

        /// <summary>
        /// Reads the profiles that the target holds.
        /// </summary>
        protected IEnumerable<ProfileData> RetrieveProfiles(RuntimeTarget target, LoadingOperation operation)
            => string.IsNullOrEmpty(target.Master.ReadProfiles(out ProfileData[] profiles, operation)) ? profiles : new ProfileData[0];

        /// <summary>
        /// Reads the languages that the target holds.
        /// </summary>
        protected LanguageData[] RetrieveLanguages(RuntimeTarget target, LoadingOperation operation)
            => string.IsNullOrEmpty(target.Master.ReadLanguages(out LanguageData[] languages, operation)) ? languages : new LanguageData[0];

        #endregion

        #region Projects

        /// <summary>
        /// Gets the languages of the metrics of a remote device.
        /// </summary>
        public List<LanguageData> MetricsLanguages { get; } = new List<LanguageData>();

        /// <summary>
        /// Gets the parameters that a remote device publishes.
        /// </summary>
        public List<ParameterInfo> ParametersInfo { get; } = new List<ParameterInfo>();

        /// <summary>
        /// Gets or sets the zoom of the charts, or null.
        /// </summary>
        public object ZoomState { get; set; }

        /// <summary>
        /// Gets or sets the local folders of the project being opened.
        /// </summary>
        public WorkspacePathsProvider ShellInfo { get; set; }

        /// <summary>
        /// Gets or sets what analyzes the data of a remote device.
        /// </summary>
        public object DataAnalyzer { get; set; }

        /// <summary>
        /// Gets or sets the message that tells the state of the workspace.
        /// </summary>
        public string StatusMessage { get; set; }

        /// <summary>
        /// Gets the style file of the OEM that the views show, or null for the default style.
        /// </summary>
        public string OemStyleFile { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the monitor shows its parameters in a modal tab.
        /// </summary>
        public bool IsModalTabEnabled { get; set; }

        /// <summary>
        /// Gets or sets the profile of the device chosen in the monitor, or null.
        /// </summary>
        public Profile ActiveTargetProfile { get; set; }

        /// <summary>
        /// Gets or sets the profile that voice commands use, or null.
        /// </summary>
        public Profile ActiveVoiceProfile { get; set; }

        /// <summary>
        /// Gets the log that the monitor reads, or null.
        /// </summary>
        public MonitorLog MonitorLog { get; private set; }

        /// <summary>
        /// Gets what creates the watch of a parameter of the project being opened.
        /// </summary>
        protected Func<ParameterInfo, IWatch> WatchFactory { get; private set; }

        /// <summary>
        /// Method that is executed once the entire workspace is completely loaded on memory.
        /// </summary>
        public virtual void OnLoadCompleted()
        {
        }

        /// <summary>
        /// Method that is executed once the workspace and the log of its monitor are loaded.
        /// </summary>
        protected void OnLoadCompleted(MonitorLog monitorLog)
        {
            MonitorLog = monitorLog;
            OnLoadCompleted();
        }

        /// <summary>
        /// Takes the OEM's style from its style file, or the default style without one.
        /// </summary>
        /// <param name="styleFile">The style file.</param>
        /// <param name="oemId">The OEM it is for.</param>
        /// <param name="machineCode">The machine it is for.</param>
        protected void LoadAndAssignOemStyleFile(string styleFile, string oemId, string machineCode)
        {
            OemStyleFile = File.Exists(styleFile) ? styleFile : null;
        }

        /// <summary>
        /// Sets the name and the application of the open project.
        /// </summary>
        protected void SetProjectFields(string name, ApplicationInfo info)
        {
            Workspace.Name = name;
            Workspace.Info = info;
        }

        /// <summary>
        /// Opens the project of a remote device as a loading operation.
        /// </summary>
        /// <param name="shellInfo">The local folders of the project.</param>
        /// <param name="info">The project and the parameters that the device publishes.</param>
        /// <param name="createWatch">Creates the watch of a parameter.</param>
        /// <param name="filterNames">The names of the parameters to show, if the device does not publish them.</param>
        protected void LoadProject(WorkspacePathsProvider shellInfo, CloudProjectInfo info, Func<ParameterInfo, IWatch> createWatch, string[] filterNames)
        {
            ShellInfo = shellInfo;
            WatchFactory = createWatch;
            var operation = new LoadingOperation(CommissioningStrings.OpeningWorkspace);
            LoadingService.ExecuteOperation(operation, () => OpenWorkspaceObjectsOverride(MetricsLanguages.ToArray(), new LanguageData[0], info.ParametersInfo, new ChartData[0],
                info.Version, info.OemId, info.ProjectGuid, info.MachineCode, operation, filterNames));
        }

        /// <summary>
        /// Opens the workspace of a project: its parameters, languages, profiles and charts.
        /// </summary>
        protected virtual void OpenWorkspaceObjectsOverride(LanguageData[] metricsLanguages, LanguageData[] chartLanguages, ParameterInfo[] parametersInfo, ChartData[] chartsData,
            string version, string oemID, string projectGUID, string machineCode, LoadingOperation operation, string[] filterNames,
            List<string> favoriteParams = null, List<ChartData> fileAlarms = null, bool mergeAlarms = false)
        {
        }

        /// <summary>
        /// Gives the log of the device that the monitor reads.
        /// </summary>
        protected MonitorLog ConfigureMonitorLog(LoadingOperation operation, ReadLogData reader)
        {
            return new MonitorLog(reader);
        }

        /// <summary>
        /// Gives the layout of the parameters that the monitor reads.
        /// </summary>
        protected ParametersLayoutInfo CreateParametersLayout(CommissioningLayoutInfo layout)
        {
            return new ParametersLayoutInfo(layout);
        }

        /// <summary>
        /// Gives the charts of the monitor, in the order of their layout; the task of a chart is its index.
        /// </summary>
        protected IEnumerable<ChartData> ChartsLoader(ChartsLayoutInfo chartsLayout, bool pauseOnWebPageLayout, LanguageData[] languages)
        {
            return (chartsLayout?.Charts ?? new ChartLayoutInfo[0]).Select((layout, index) => new ChartData
            {
                Task = index,
                Layout = new ChartLayoutInfo { Title = layout.Title, Lines = layout.Lines, PauseOnWebPageLayout = pauseOnWebPageLayout },
                Pars = new ChartLayoutInfo { Title = layout.Title, Lines = layout.Lines },
                Languages = languages ?? new LanguageData[0],
            });
        }

        /// <summary>
        /// Tells whether a chart plots the parameter of a line of a file alarm already.
        /// </summary>
        protected bool FileAlarmAlreadyAdded(string parameter, int lineIndex, List<ChartData> charts, ChartData fileAlarm)
        {
            return charts.Any(chart => chart.Layout.Lines.Any(line => line.Parameter == parameter));
        }

        /// <summary>
        /// Gives the profiles with only their monitored and favorite parameters, and the extra profile, if any.
        /// </summary>
        protected ProfileData[] LoadProfileWithMonitoredParameters(ProfileData[] profiles, ParameterData[] parameters, string[] monitored, string[] favorites, ProfileData extraProfile)
        {
            string[] names = monitored.Concat(favorites ?? new string[0]).ToArray();
            return profiles.Select(profile => new ProfileData(profile.Name)
            {
                Info = profile.Info,
                Password = profile.Password,
                Parameters = (profile.Parameters ?? parameters).Where(parameter => names.Contains(parameter.Name)).ToArray(),
            }).Concat(extraProfile == null ? new ProfileData[0] : new[] { extraProfile }).ToArray();
        }

        /// <summary>
        /// Marks the values of the active profile as being refreshed until the first monitoring completes.
        /// </summary>
        protected void SetProfileRefreshType()
        {
            IsRefreshing = ActiveProfile != NoProfile;
        }

        #endregion

        #region Configurations

        /// <summary>
        /// Asks the user for the name of a configuration.
        /// </summary>
        /// <param name="suggested">The name proposed.</param>
        /// <returns>The name, or null if the user canceled.</returns>
        protected string RequestConfigurationName(string suggested)
        {
            string name = DialogService.RequestInput(new DialogInputSettings(CommissioningStrings.ConfigurationName) { DefaultValue = suggested });
            return string.IsNullOrWhiteSpace(name) ? null : name.Trim();
        }

        /// <summary>
        /// Adds a configuration to the workspace and makes it the active one.
        /// </summary>
        protected void AddConfiguration(string name, IEnumerable<ParameterData> parameters, ApplicationInfo info, ConfigurationType type)
        {
            var configuration = new Configuration(new ConfigurationData { Name = name, Type = type, Info = info, Parameters = parameters.ToArray() }, Workspace);
            Workspace.Configurations.Add(configuration);
            Workspace.IsModified = true;
            ActiveConfiguration = configuration;
        }

        /// <summary>
        /// Sets the configuration value of a parameter in a configuration.
        /// </summary>
        protected void SetConfigurationValue(Configuration configuration, Parameter parameter)
        {
            if (configuration == NoConfiguration)
            {
                return;
            }

            configuration.Values[parameter.Name] = parameter.ConfigurationValue;
            Workspace.IsModified = true;
        }

        /// <summary>
        /// Copies the values of the configuration parameters among the parameters into the active configuration.
        /// </summary>
        protected void CopyValuesToConfiguration(IEnumerable<ProfileParameter> parameters)
        {
            foreach (ProfileParameter parameter in parameters.Where(item => item.Value != null && item.HasAttribute(ParameterAttributes.ConfigurationParameter)))
            {
                parameter.ConfigurationValue = parameter.Value;
                SetConfigurationValue(ActiveConfiguration, parameter);
            }
        }

        /// <summary>
        /// Copies the values of the active profile into the active configuration.
        /// </summary>
        protected virtual void CopyValuesToConfiguration()
        {
            CopyValuesToConfiguration(ActiveProfile.Parameters);
        }

        /// <summary>
        /// Applies default values to some parameters of configuration instance.
        /// </summary>
        protected virtual void ApplyDefaultValuesToConfiguration(Configuration configuration)
        {
        }

        /// <summary>
        /// Writes the values of a configuration to the device.
        /// </summary>
        /// <returns>True if every value of the configuration was written.</returns>
        protected virtual bool ApplyConfiguration(Configuration configuration)
        {
            return ApplyConfiguration(configuration, out _, false, 1, false, false, null);
        }

        /// <summary>
        /// Writes the values of a configuration to the device; <see cref="ConfigurationManager.ApplyingValue"/> is
        /// raised for each value before it is written.
        /// </summary>
        /// <param name="configuration">The configuration.</param>
        /// <param name="diagnostics">The values that were not written, and why.</param>
        /// <param name="skipReadOnly">Whether the values of read-only parameters are left out.</param>
        /// <param name="attempts">How many times a value is written before it is given up.</param>
        /// <param name="stopOnError">Whether to stop at the first value that is not written.</param>
        /// <param name="refreshVisibleParameters">Whether the visible parameters are refreshed afterwards.</param>
        /// <param name="progress">Told the number of values done and their total.</param>
        /// <returns>True if every value (but those left out) was written.</returns>
        protected bool ApplyConfiguration(Configuration configuration, out DiagnosticsContainer diagnostics, bool skipReadOnly, int attempts, bool stopOnError, bool refreshVisibleParameters, Action<double, double> progress)
        {
            diagnostics = new DiagnosticsContainer();
            bool result = configuration != NoConfiguration;
            int done = 0;

            foreach (KeyValuePair<string, string> item in configuration.Values)
            {
                progress?.Invoke(done++, configuration.Values.Count);
                Parameter parameter = Workspace.GetParameter(item.Key);
                ValueUnion value = default;
                string error = parameter == null ? CommissioningStrings.ParameterNotFound : parameter.ParseAndConvertValue(item.Value, out value);

                if (string.IsNullOrEmpty(error) && parameter.ReadOnly && skipReadOnly)
                {
                    continue;
                }

                if (string.IsNullOrEmpty(error))
                {
                    ConfigurationManager.OnApplyingValue(this, parameter, value);
                    bool written = false;
                    for (int attempt = 0; attempt < attempts && !written; attempt++)
                    {
                        written = parameter.Watch != null && WriteValue(parameter, value);
                    }

                    error = written ? null : CommissioningStrings.ValueNotWritten;
                }

                if (!string.IsNullOrEmpty(error))
                {
                    diagnostics.Add(item.Key, error);
                    result = false;
                    if (stopOnError)
                    {
                        break;
                    }
                }
            }

            progress?.Invoke(done, configuration.Values.Count);
            if (refreshVisibleParameters)
            {
                ProcessParametersOperation();
            }

            return result;
        }

        /// <summary>
        /// Gives a cloned configuration the application of the workspace and the bootloader and
        /// firmware versions of the device it was cloned from.
        /// </summary>
        protected void UpdateClonedConfigurationBootAndFirmware(Configuration configuration)
        {
            configuration.Info = new ApplicationInfo
            {
                Guid = Workspace.Info?.Guid ?? Guid.Empty,
                Name = Workspace.Info?.Name,
                Version = Workspace.Info?.Version,
                Crc = Workspace.Info?.Crc ?? 0,
                BootloaderVersion = DeviceInfo?.BootloaderVersion,
                FirmwareVersion = DeviceInfo?.FirmwareVersion,
            };
        }

        /// <summary>
        /// Indicates whether the specified configuration is read only.
        /// </summary>
        protected virtual bool IsConfigurationReadOnly(Configuration cfg) => false;

        /// <summary>
        /// Removes a configuration from the workspace.
        /// </summary>
        protected virtual void RemoveConfiguration(Configuration configuration)
        {
            if (Workspace.Configurations.Remove(configuration))
            {
                Workspace.IsModified = true;

                if (ActiveConfiguration == configuration)
                {
                    ActiveConfiguration = NoConfiguration;
                }
            }
        }

        /// <summary>
        /// Copies a configuration into a new one.
        /// </summary>
        protected virtual void CopyConfiguration(Configuration configurationToCopy)
        {
            string name = RequestConfigurationName(configurationToCopy.Name);

            if (name != null)
            {
                AddConfiguration(name, configurationToCopy.Save().Parameters, configurationToCopy.Info, GetDefaultConfigurationType());
            }
        }

        /// <summary>
        /// Writes the data of a configuration to a file.
        /// </summary>
        protected virtual void ExportConfiguration(ConfigurationData configurationData, string filePath)
        {
            configurationData.Save(filePath, true);
        }

        /// <summary>
        /// Gets the type of the configurations that the user makes.
        /// </summary>
        protected virtual ConfigurationType GetDefaultConfigurationType() => ConfigurationType.Personal;

        /// <summary>
        /// Method executed on activated configuration: the parameters show its values.
        /// </summary>
        protected virtual void OnActiveConfigurationChanged(Configuration configuration)
        {
            foreach (Parameter parameter in Workspace.Parameters)
            {
                parameter.ConfigurationValue = configuration.Values.TryGetValue(parameter.Name, out string value) ? value : null;
            }

            ProcessParametersOperation();
        }

        /// <summary>
        /// Toggles the configuration comparing mode.
        /// </summary>
        protected virtual void ToggleCfgComparingMode()
        {
            ToggleCfgComparingMode(ActiveProfile);
        }

        /// <summary>
        /// Toggles the comparing of the values of the profile with the active configuration.
        /// </summary>
        protected void ToggleCfgComparingMode(Profile profile)
        {
            ProcessParametersOperation(() => IsCfgComparingMode = !IsCfgComparingMode && profile != NoProfile);
        }

        private void ExecuteAddConfiguration()
        {
            string name = RequestConfigurationName(string.Empty);

            if (name != null)
            {
                AddConfiguration(name, new ParameterData[0], Workspace.Info, GetDefaultConfigurationType());
                ApplyDefaultValuesToConfiguration(ActiveConfiguration);
            }
        }

        private void ExecuteExportConfiguration()
        {
            string file = DialogService.SaveFile(new DialogFileSettings(CommissioningStrings.Configuration, ActiveConfiguration.Name, ".stconfiguration"));

            if (!string.IsNullOrEmpty(file))
            {
                ExportConfiguration(Workspace.ExportConfiguration(ActiveConfiguration), file);
            }
        }

        #endregion

        #region User settings

        /// <summary>
        /// Loads the selected user settings.
        /// </summary>
        protected virtual void LoadUserSettings()
        {
        }

        /// <summary>
        /// Saves the selected user settings.
        /// </summary>
        protected virtual void SaveUserSettings()
        {
        }

        /// <summary>
        /// Restores the user settings of a file: the active configuration, the language and the tag filter.
        /// </summary>
        protected void LoadUserSettings(string file)
        {
            WorkspaceUserOptionsData data = File.Exists(file) ? XmlUtils.FromXml<WorkspaceUserOptionsData>(file) : null;

            if (data == null)
            {
                return;
            }

            ActiveConfiguration = Workspace.Configurations.FirstOrDefault(item => item.Name == data.ActiveConfiguration) ?? NoConfiguration;
            ActiveLanguage = Workspace.Languages.FirstOrDefault(item => item.Name == data.ActiveLanguage) ?? ActiveLanguage;

            foreach (string tag in data.EnabledTags ?? new string[0])
            {
                GetOrAddTag(tag).Enabled = true;
            }
        }

        /// <summary>
        /// Gives the user settings of the workspace.
        /// </summary>
        protected WorkspaceUserOptionsData StoreUserSettings(object options)
        {
            return new WorkspaceUserOptionsData
            {
                ActiveProfile = ActiveProfile.Name,
                ActiveConfiguration = ActiveConfiguration.Name,
                ActiveLanguage = ActiveLanguage?.Name,
                EnabledTags = AvailableTags.Where(tag => tag.Enabled).Select(tag => tag.Name).ToArray(),
            };
        }

        #endregion
    }
}
