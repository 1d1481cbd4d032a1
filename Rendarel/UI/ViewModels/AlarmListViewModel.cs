/*
 * Shows a device's active alarms and alarm history as two tabs, and exports the selected list as a
 * CSV attached to a mail draft. The constructor pairs each watched alarm flag parameter with the
 * parameter that holds its code, reads which reset actions the active profile offers, and loads
 * both lists. LoadAlarmsData rebuilds the lists when a watched alarm parameter's Value changes or
 * a profile reset parameter changes. History rows come from matching start and end events per
 * alarm code in FindIfExistingOnListAndUpdateIt. Appear and Disappear add and remove the change
 * handlers, and OnDispose removes the parameter handler from every workspace parameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using Rendarel.Resources;
using Rendarel.Services.Contracts;
using CsvHelper;
using CsvHelper.Configuration;
using Xamarin.Essentials;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using ObvaVex.Components.Commands;
using Xamarin.Forms;

namespace Rendarel.UI.ViewModels
{
    public class AlarmListViewModel : BaseMobileNavigableViewModel
    {
        //---------------------------------------------------------------------
        // CLASSES
        //---------------------------------------------------------------------

        private class ParamNameCode
        {
            /// <summary>
            /// ParamName is the alarm parameter whose boolean value marks the alarm as on.
            /// ParamCode is the parameter whose Value holds that alarm's code. It stays null when
            /// the constructor finds no matching parameter.
            /// </summary>
            public Parameter ParamName { get; set; } = null;
            public Parameter ParamCode { get; set; } = null;
        }

        /// <summary>
        /// TabIndex is 0 when the active tab is shown and 1 when history is shown, as raised by
        /// ShowActivePage and ShowHistoryPage.
        /// </summary>
        public class TabChangedEventArgs : EventArgs
        {
            public int TabIndex { get; private set; }
            public TabChangedEventArgs(int tabIndex)
            {
                TabIndex = tabIndex;
            }
        }

        /// <summary>
        /// Built once in the constructor. LoadAlarmsData reads it for the active list, and also to
        /// find names and descriptions for history codes.
        /// </summary>
        private List<ParamNameCode> ParameterAssociationList
        {
            get;
        }
        /// <summary>
        /// Declared as a plain EventHandler, so handlers receive the TabChangedEventArgs typed as
        /// EventArgs.
        /// </summary>
        public event EventHandler TabChanged;

        //---------------------------------------------------------------------
        // MEMBERS
        //---------------------------------------------------------------------

        bool isHistorySupported;
        bool anyAlarmActive;
        bool noAlarmActiveTextVisibility;
        bool noAlarmHistoryTextVisibility;
        bool enableAlarmReset;
        bool enableLogReset;
        bool isHistorySelected;
        string clearResetToolbarItemText;

        AlarmInfoModel selectedActiveAlarm;
        AlarmInfoModel selectedHistoryAlarm;
        List<AlarmInfoModel> activeAlarmItemList;
        List<AlarmInfoModel> historyAlarmItemList;

        ICommand cmdActivePage = null;
        ICommand cmdHistoryPage = null;
        ICommand sendReportCommand = null;

        ICommand clearResetCommand = null;
        ICommand clearLogsCommand = null;
        ICommand resetAlarmsCommand = null;

        //---------------------------------------------------------------------
        // PROPERTIES
        //---------------------------------------------------------------------

        public bool IsHistorySupported { get { return isHistorySupported; } private set => SetProperty(ref isHistorySupported, value); }
        public bool AnyAlarmActive { get { return anyAlarmActive; } private set => SetProperty(ref anyAlarmActive, value); }
        public bool NoAlarmActiveTextVisibility { get { return noAlarmActiveTextVisibility; } set => SetProperty(ref noAlarmActiveTextVisibility, value); }
        public bool NoAlarmHistoryTextVisibility { get { return noAlarmHistoryTextVisibility; } set => SetProperty(ref noAlarmHistoryTextVisibility, value); }
        public bool EnableAlarmReset { get { return enableAlarmReset; } private set => SetProperty(ref enableAlarmReset, value); }
        public bool EnableLogReset { get { return enableLogReset; } private set => SetProperty(ref enableLogReset, value); }

        /// <summary>
        /// Starts true, so the active tab is the one shown first.
        /// </summary>
        private bool isActiveSelected = true;
        public bool IsActiveSelected {
            get { return isActiveSelected; }
            private set {
                SetProperty(ref isActiveSelected, value);
                // The stored text only raises a change notification for ClearResetToolbarItemText.
                // The getter of that property ignores the field and computes the label itself.
                ClearResetToolbarItemText = isActiveSelected ? "LIVE" : "HISTORY";
            }
        }

        public bool IsHistorySelected { get { return isHistorySelected; } private set => SetProperty(ref isHistorySelected, value); }
        /// <summary>
        /// Computed on every read: the reset-alarms label while the active tab is selected,
        /// otherwise the clear-logs label. A missing resource yields an empty string.
        /// </summary>
        public string ClearResetToolbarItemText { get { return IsActiveSelected ? RendarelStrings.ResetAlarms ?? "" : RendarelStrings.ClearLogs ?? ""; } private set => SetProperty(ref clearResetToolbarItemText, value); }

        public AlarmInfoModel SelectedActiveAlarm
        {
            get { return selectedActiveAlarm; }
            set
            {
                // Opens a dialog for a newly chosen row, then sets the selection back to null so
                // the same row can be tapped again. The nested call passes null, so it shows no
                // dialog.
                if (SetProperty(ref selectedActiveAlarm, value))
                {
                    if (selectedActiveAlarm != null)
                    {
                        IoC.Instance.Resolve<IDialogOpener>().ShowDialog(selectedActiveAlarm);
                    }
                    SelectedActiveAlarm = null;
                }
            }
        }

        public AlarmInfoModel SelectedHistoryAlarm { get { return selectedHistoryAlarm; }
            set
            {
                if (SetProperty(ref selectedHistoryAlarm, value))
                {
                    if (selectedHistoryAlarm != null)
                    {
                        // Same pattern as SelectedActiveAlarm: show the chosen history row, then
                        // clear the selection.
                        IoC.Instance.Resolve<IDialogOpener>().ShowDialog(selectedHistoryAlarm);
                    }
                    SelectedHistoryAlarm = null;
                }
            }
        }


        public List<AlarmInfoModel> ActiveAlarmItemList
        {
            // Creates an empty list on the first read, so Count never fails here or in the report
            // methods.
            get { return activeAlarmItemList ?? (activeAlarmItemList = new List<AlarmInfoModel>()); }
            set {
                SetProperty(ref activeAlarmItemList, value);
                // Setting either list recomputes both empty-text flags against the current tab.
                // For example, with the active tab selected and no active alarms, the active flag
                // becomes true and the history flag becomes false.
                NoAlarmActiveTextVisibility = IsActiveSelected && ActiveAlarmItemList.Count == 0;
                NoAlarmHistoryTextVisibility = IsHistorySelected && HistoryAlarmItemList.Count == 0;
            }
        }


        public List<AlarmInfoModel> HistoryAlarmItemList
        {
            get { return historyAlarmItemList ?? (historyAlarmItemList = new List<AlarmInfoModel>()); }
            set
            {
                SetProperty(ref historyAlarmItemList, value);
                NoAlarmActiveTextVisibility = IsActiveSelected && ActiveAlarmItemList.Count == 0;
                NoAlarmHistoryTextVisibility = IsHistorySelected && HistoryAlarmItemList.Count == 0;
            }
        }


        //---------------------------------------------------------------------
        // COMMANDS
        //---------------------------------------------------------------------

        public ICommand CmdActivePage
        {
            get
            {
                // Each command is created on first read and the same instance is returned
                // afterwards.
                return cmdActivePage ??
                    (cmdActivePage = new DelegateCommand(ShowActivePage));
            }
        }

        public ICommand CmdHistoryPage
        {
            get
            {
                return cmdHistoryPage ??
                    (cmdHistoryPage = new DelegateCommand(ShowHistoryPage));
            }
        }

        public ICommand SendReportCommand
        {
            get
            {
                return sendReportCommand ??
                    (sendReportCommand = new DelegateCommand(ExecuteSendReport));
            }
        }

        public ICommand ClearResetCommand
        {
            get
            {
                // Chooses its action from the selected tab. ClearLogsCommand and
                // ResetAlarmsCommand call their actions directly, whatever the tab.
                return clearResetCommand ??
                    (clearResetCommand = new DelegateCommand(ExecuteClearReset));
            }
        }

        public ICommand ClearLogsCommand
        {
            get
            {
                return clearLogsCommand ??
                    (clearLogsCommand = new DelegateCommand(ExecuteClearLogs));
            }
        }

        public ICommand ResetAlarmsCommand
        {
            get
            {
                return resetAlarmsCommand ??
                    (resetAlarmsCommand = new DelegateCommand(ExecuteResetAlarms));
            }
        }

        //---------------------------------------------------------------------
        // CONSTRUCTOR
        //---------------------------------------------------------------------

        public AlarmListViewModel()
        {
            PageTitle = RendarelStrings.ActiveAlarms;
            // Keeps workspace parameters that have the ALARM attribute and a non-null Watch. For
            // each one it looks up the active-alarm entry with the same Name, then takes the
            // parameter whose Name equals that entry's Code. For example, parameter "X" with an
            // entry of Code "C" gets the parameter named "C" as ParamCode. With no entry, the
            // names are compared against null.
            ParameterAssociationList = ((ParametersManager<Parameter>)MobileWorkspace.Workspace).Parameters
                .Where(p => p.HasAttribute(ParameterAttributes.ALARM) && p.Watch != null)
                .Select(p => new ParamNameCode
                {
                    ParamName = p,
                    ParamCode = ((ParametersManager<Parameter>)MobileWorkspace.Workspace).Parameters
                        .FirstOrDefault(param => param.Name == MobileWorkspace.Workspace.AlarmsActive.FirstOrDefault(a => a.Name == p.Name)?.Code)
                }).ToList();
            // InitializeData reads ActiveProfile.Parameters without null checks, so a profile must
            // be loaded before construction. The first load of the lists is handed to
            // TaskUtils.DoAction.
            InitializeData();
            TaskUtils.DoAction(() => LoadAlarmsData());
        }

        //---------------------------------------------------------------------
        // METHODS
        //---------------------------------------------------------------------

        public override void Appear()
        {
            base.Appear();
            // The profile handlers were already attached by InitializeData.
            // SubscribeProfileParameters removes them before adding them, so they stay attached
            // once. Here every parameter with an alarm, code, timestamp or status attribute gets
            // the Value handler.
            SubscribeProfileParameters(true);
            ((ParametersManager<Parameter>)MobileWorkspace.Workspace).Parameters?
                .Where(p =>
                    p.HasAttribute(ParameterAttributes.ALARM) ||
                    p.HasAttribute(ParameterAttributes.ALARM_CODE) ||
                    p.HasAttribute(ParameterAttributes.ALARM_TIMESTAMP) ||
                    p.HasAttribute(ParameterAttributes.ALARM_STATUS))?
                .ForEach(p => p.PropertyChanged += ParamName_PropertyChanged);
        }

        public override void Disappear()
        {
            ((ParametersManager<Parameter>)MobileWorkspace.Workspace).Parameters?
                .Where(p =>
                    p.HasAttribute(ParameterAttributes.ALARM) ||
                    p.HasAttribute(ParameterAttributes.ALARM_CODE) ||
                    p.HasAttribute(ParameterAttributes.ALARM_TIMESTAMP) ||
                    p.HasAttribute(ParameterAttributes.ALARM_STATUS))?
                .ForEach(p => p.PropertyChanged -= ParamName_PropertyChanged);
            // Detaches the same attribute set that Appear attached, then the profile handlers,
            // before the base class runs its own cleanup.
            SubscribeProfileParameters(false);

            base.Disappear();
        }

        protected override void OnDispose()
        {
            ((ParametersManager<Parameter>)MobileWorkspace.Workspace).Parameters?.ForEach(p => p.PropertyChanged -= ParamName_PropertyChanged);
            SubscribeProfileParameters(false);

            base.OnDispose();
        }

        private void SubscribeProfileParameters(bool subscribe)
        {
            // ALARM_CLEAR and ALARM_LOG_CLEAR parameters come from the active profile, not from
            // the workspace parameter list. Each lookup is null-conditional, so a missing profile
            // just skips it.
            var alarmClearParameter = MobileWorkspace.ActiveProfile?.Parameters?.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.ALARM_CLEAR));
            if (alarmClearParameter != null)
            {
                // Removing before adding keeps a single handler on the parameter however many
                // times this runs with subscribe set to true.
                alarmClearParameter.PropertyChanged -= EnableAlarmReset_PropertyChanged;
                if (subscribe)
                    alarmClearParameter.PropertyChanged += EnableAlarmReset_PropertyChanged;
            }

            var logClearParameter = MobileWorkspace.ActiveProfile?.Parameters?.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.ALARM_LOG_CLEAR));
            if (logClearParameter != null)
            {
                logClearParameter.PropertyChanged -= EnableLogReset_PropertyChanged;
                if (subscribe)
                    logClearParameter.PropertyChanged += EnableLogReset_PropertyChanged;
            }
        }

        private void InitializeData()
        {
            // The reset flags only reflect whether the profile defines such a parameter, not its
            // value. Any later change to that parameter triggers a reload.
            var profileParameter = MobileWorkspace.ActiveProfile.Parameters.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.ALARM_CLEAR));
            EnableAlarmReset = profileParameter != null;
            if (profileParameter != null)
                profileParameter.PropertyChanged += EnableAlarmReset_PropertyChanged;

            var logParameter = MobileWorkspace.ActiveProfile.Parameters.FirstOrDefault(p => p.HasAttribute(ParameterAttributes.ALARM_LOG_CLEAR));
            EnableLogReset = logParameter != null;
            if (logParameter != null)
                logParameter.PropertyChanged += EnableLogReset_PropertyChanged;

            // With a null Alarms collection the lifted comparison gives false, so history counts
            // as unsupported.
            IsHistorySupported = MobileWorkspace.Workspace.Alarms?.Count > 0;
        }

        private void LoadAlarmsData()
        {
            try
            {
                // Two passes: active alarms from the boolean flag parameters, then history rows
                // rebuilt from the logged alarm events. An exception outside the per-parameter try
                // leaves the lists that have not been assigned yet at their previous contents.
                List<AlarmInfoModel> currentlyActiveAlarmList = new List<AlarmInfoModel>();

                // parsing alarm table
                foreach (ParamNameCode pnc in ParameterAssociationList)
                {
                    try
                    {
                        // Each parameter has its own try, so one unreadable flag parameter is
                        // logged and skipped without stopping the others.
                        if (pnc.ParamName.ValueUnion.Value.BOOL)
                        {
                            // Id is the count before the add, giving 0, 1, 2 in discovery order.
                            // The later sort by name does not renumber them. Without a code
                            // parameter the code becomes "0".
                            AlarmInfoModel alarmInfoModel = new AlarmInfoModel
                            {
                                Id = currentlyActiveAlarmList.Count,
                                AlarmCode = pnc.ParamCode?.Value ?? "0",
                                AlarmName = pnc.ParamName.Name ?? pnc.ParamCode.Value,
                                Description = pnc.ParamName.Description ?? string.Empty,
                                IsActive = true,
                                DateTimeEnd = null
                            };

                            currentlyActiveAlarmList.Add(alarmInfoModel);
                        }
                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine($"\"{ex.Message}\" occurred elaborating association from PAL");
                    }
                }

                AnyAlarmActive = currentlyActiveAlarmList.Count > 0;
                // Assigning the list also updates the empty-text flags through the property
                // setter.
                ActiveAlarmItemList = currentlyActiveAlarmList.OrderBy(a => a.AlarmName).ToList();

                //take and order alarm history
                List<Alarm> alarmHistory = MobileWorkspace.GetAlarmsHistory()
                    .OrderBy(a => a.Code.Value)
                    .ThenBy(a => a.Status?.Value)
                    .ThenByDescending(a => a.TimeStamp?.Value)
                    .ToList();

                // The history was sorted by code first, so all events of one code are contiguous.
                // The same variable now collects the history rows.
                currentlyActiveAlarmList = new List<AlarmInfoModel>();

                // i advances inside the group callback, once for each event of the current code,
                // so it lands on the first event of the next code. For example, codes A, A, B: the
                // pass at i=0 handles both A events and leaves i=2; the pass at i=2 handles B and
                // leaves i=3, which ends the loop.
                for (int i = 0; i < alarmHistory.Count;)
                {
                    string code = alarmHistory[i].Code.Value;
                    // Name and description fall back to the code and to the code's own description
                    // when no flag parameter is paired with this code.
                    ParamNameCode paramNameCode = ParameterAssociationList.Find(pnc => pnc.ParamCode?.Value == code);
                    string name = paramNameCode?.ParamName?.Name ?? code;
                    string description = paramNameCode?.ParamName?.Description ?? alarmHistory[i].Code.Description ?? string.Empty;

                    // The group is re-sorted by ascending timestamp so starts and ends are matched
                    // in time order.
                    alarmHistory.Where(a => a.Code.Value == code).OrderBy(a => a.TimeStamp?.Value).ToList().ForEach(alarm =>
                    {
                        FindIfExistingOnListAndUpdateIt(currentlyActiveAlarmList, alarm, code, name, description);
                        i++;
                    });
                }

                // Rows holding only an end time are dropped. The rest are shown newest start
                // first.
                HistoryAlarmItemList = currentlyActiveAlarmList.Where(a => a.DateTimeStart != null).OrderByDescending(a => a.DateTimeStart).ToList();
            }
            catch (Exception)
            {
            }
        }

        private void FindIfExistingOnListAndUpdateIt(List<AlarmInfoModel> alarmList, Alarm alarm, string code, string name, string description)
        {
            // Status 0 is treated as a start and status 1 as an end. For example, events at t=10
            // with status 0 and at t=20 with status 1 produce one row: the first finds no open row
            // and creates one starting at 10, and the second finds that row, still open and
            // starting before 20, and sets its end to 20.
            AlarmInfoModel alarmInfoModel = null;

            //find if existing in list, and add/update times
            if (alarm.Status?.ValueUnion?.INT == 0)
            {
                // Looks for a row of this code with an end but no start, whose end comes after
                // this start. It fills in the missing start. Every row in this list is created
                // with IsActive false, so that test always passes here.
                alarmInfoModel = alarmList.Find(ai => ai.AlarmCode == alarm.Code.Value && !ai.IsActive && ai.DateTimeStart == null && ai.DateTimeEnd > (alarm.TimeStamp?.ValueUnion?.DATE ?? DateTime.MinValue));
                if (alarmInfoModel != null)
                {
                    // alarm active -> we expect to see one more alarm which ends the currently found alarm (DateTimeStart)
                    // 1st row in alarm table: we need to setup AlarmInfoModel
                    // 2nd row in alarm table: we add the END time to the existing AlarmInfoModel (which has been inserted as row 1)
                    if (string.IsNullOrEmpty(alarmInfoModel.Description))
                        alarmInfoModel.Description = description ?? string.Empty;
                    alarmInfoModel.DateTimeStart = alarm.TimeStamp?.ValueUnion?.DATE;
                }
            }
            else
            {
                // Any status other than 0 takes this branch. It closes the first open row of this
                // code that started before this event. With no timestamp the MaxValue fallback
                // lets any open row match.
                alarmInfoModel = alarmList.Find(ai => ai.AlarmCode == alarm.Code.Value && !ai.IsActive && ai.DateTimeEnd == null && ai.DateTimeStart < (alarm.TimeStamp?.ValueUnion?.DATE ?? DateTime.MaxValue));
                if (alarmInfoModel != null)
                {
                    // alarm gone -> we considered always a previous active alarm and we update it
                    if (string.IsNullOrEmpty(alarmInfoModel.Description))
                        alarmInfoModel.Description = description ?? string.Empty;
                    // The Description is filled only when it is still empty, so the first
                    // description given for a row is kept.
                    alarmInfoModel.DateTimeEnd = alarm.TimeStamp?.ValueUnion?.DATE;
                }
            }

            //populate alarm info if historical
            if (alarmInfoModel == null)
            {
                // alarm not found in list, we create it
                alarmInfoModel = new AlarmInfoModel
                {
                    Id = alarmList.Count,
                    AlarmCode = code,
                    Description = description,
                    AlarmName = name,
                    IsActive = false,
                    DateTimeStart = alarm.Status?.ValueUnion?.INT == 0 ? alarm.TimeStamp?.ValueUnion?.DATE : null,
                    DateTimeEnd = alarm.Status?.ValueUnion?.INT == 1 ? alarm.TimeStamp?.ValueUnion?.DATE : null
                };

                // A row created here has either a start or an end, depending on status. With a
                // status other than 0 or 1 it has neither, and the later filter removes it from
                // history.
                alarmList.Add(alarmInfoModel);
            }
        }


        //-------------------------------------------------------------------
        // EXECUTIONS
        //-------------------------------------------------------------------

        private void ShowActivePage()
        {
            // Switching tabs also sets the page title and recomputes the empty-text flags
            // directly, because the list setters are not called on a switch.
            PageTitle = RendarelStrings.ActiveAlarms;
            IsActiveSelected = true;
            IsHistorySelected = false;

            NoAlarmActiveTextVisibility = ActiveAlarmItemList.Count == 0;
            NoAlarmHistoryTextVisibility = false;
            // IsActiveSelected was just set to true, so this raises tab index 0.
            TabChanged?.Invoke(this, new TabChangedEventArgs(IsActiveSelected ? 0 : 1));
        }

        private void ShowHistoryPage()
        {
            PageTitle = RendarelStrings.AlarmHistory;
            IsActiveSelected = false;
            IsHistorySelected = true;

            NoAlarmActiveTextVisibility = false;
            NoAlarmHistoryTextVisibility = HistoryAlarmItemList.Count == 0;
            // Raises tab index 1, since IsActiveSelected is now false.
            TabChanged?.Invoke(this, new TabChangedEventArgs(IsActiveSelected ? 0 : 1));
        }

        private void ExecuteClearReset()
        {
            // Reads the backing field, which always holds the same value as IsActiveSelected.
            if (isActiveSelected)
            {
                ExecuteResetAlarms();
            }
            else
            {
                ExecuteClearLogs();
            }
        }

        private void ExecuteResetAlarms()
        {
            // The workspace call runs through TaskUtils.DoAction, with the method name passed
            // along. The lists are reloaded only when a watched parameter reports a change.
            TaskUtils.DoAction(() => MobileWorkspace.ResetAlarms(), nameof(ExecuteResetAlarms));
        }

        private void ExecuteClearLogs()
        {
            TaskUtils.DoAction(() => MobileWorkspace.WipeHistory(), nameof(ExecuteClearLogs));
        }

        private void ExecuteSendReport()
        {
            if (IsActiveSelected)
            {
                ExecuteSendReportActive();
            }
            else
            {
                ExecuteSendReportHistory();
            }
        }

        private void ExecuteSendReportActive()
        {
            try
            {
                // With no active alarms no file is written and no draft is opened.
                if (ActiveAlarmItemList.Count() == 0) 
                    return;

                //copy and order alarm list
                var sortedActiveAlarms = ActiveAlarmItemList.OrderBy(alarm => alarm.DateTimeStart);
                //set CsvConfiguration
                CsvHelper.Configuration.Configuration config = CsvUtils.GetDefaultConfiguration();
                // The header row carries the mapped names. The class map limits the export to the
                // alarm name and description columns.
                config.HasHeaderRecord = true;
                //set ClassMap for Configuration
                var classMap = new Factory()
                        .CreateClassMapBuilder<AlarmInfoModel>()
                        .Map(a => a.AlarmName)
                        .Name("Alarm Name")
                        .Map(a => a.Description)
                        .Build();
                config.RegisterClassMap(classMap);
                //export csv
                string csvString = CsvUtils.ToCsv(sortedActiveAlarms, config);

                // A blank device name becomes "noname". Otherwise the name is trimmed before it
                // goes into the file name and the subject.
                string deviceName = !String.IsNullOrWhiteSpace(MobileWorkspace.BleDeviceName) ? MobileWorkspace.BleDeviceName.Trim() : "noname";
                string machineCode = MobileWorkspace.TargetOemInfo.OV_MachineCode;
                string deviceVersion = MobileWorkspace.Workspace.Info?.Version;
                // The timestamp is twelve digits, from year through minute, so a second report of
                // the same kind within one minute overwrites the first file.
                string csvFileName = $"{deviceName}_{machineCode}_{deviceVersion}_active_alarms_log_{DateTime.Now.ToString("yyyyMMddHHmm")}.csv";
                string csvFilePath = Path.Combine(MobileWorkspace.PersonalPaths.ReportsFolder, csvFileName);
                string subject = $"Active alarms for device: {deviceName} [{machineCode} v{deviceVersion}]";

                // CreateDirectory does nothing when the reports folder already exists. It ensures
                // the folder is there before the write.
                Directory.CreateDirectory(MobileWorkspace.PersonalPaths.ReportsFolder);
                File.WriteAllText(csvFilePath, csvString, Encoding.UTF8);
                
                // Exceptions from building, writing or mailing are caught below and only printed
                // to the console.
                SendAlarmsLogEmail(machineCode, deviceVersion, csvFilePath, subject);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void ExecuteSendReportHistory()
        {
            try
            {
                // The history export follows the same steps as the active one, adding start and
                // stop time columns taken from the text properties.
                if (HistoryAlarmItemList.Count() == 0) 
                    return;

                //copy and order alarm list
                var sortedHistoryAlarms = HistoryAlarmItemList.OrderBy(alarm => alarm.DateTimeStart);
                //set CsvConfiguration
                CsvHelper.Configuration.Configuration config = CsvUtils.GetDefaultConfiguration();
                config.HasHeaderRecord = true;
                //set ClassMap for Configuration
                var classMap = new Factory()
                        .CreateClassMapBuilder<AlarmInfoModel>()
                        .Map(a => a.AlarmName)
                        .Name("Alarm Name")
                        .Map(a => a.Description)
                        .Map(a => a.DateTimeStartText)
                        .Name("Time Start")
                        .Map(a => a.DateTimeEndText)
                        .Name("Time Stop")
                        .Build();
                config.RegisterClassMap(classMap);
                //export csv
                string csvString = CsvUtils.ToCsv(sortedHistoryAlarms, config);

                // An empty device name becomes "no name". This name is not trimmed.
                string deviceName = !String.IsNullOrEmpty(MobileWorkspace.BleDeviceName) ? MobileWorkspace.BleDeviceName : "no name";
                string machineCode = MobileWorkspace.TargetOemInfo.OV_MachineCode;
                string deviceVersion = MobileWorkspace.Workspace.Info.Version;
                string csvFileName = $"{deviceName}_{machineCode}_{deviceVersion}_history_alarms_log_{DateTime.Now.ToString("yyyyMMddHHmm")}.csv";
                string csvFilePath = Path.Combine(MobileWorkspace.PersonalPaths.ReportsFolder, csvFileName);
                string subject = $"Alarm history for device: {deviceName} [{machineCode} v{deviceVersion}]";

                Directory.CreateDirectory(MobileWorkspace.PersonalPaths.ReportsFolder);
                File.WriteAllText(csvFilePath, csvString, Encoding.UTF8);

                SendAlarmsLogEmail(machineCode, deviceVersion, csvFilePath, subject);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// The machine code and device version arrive as appName and appVers. They are used only in
        /// the fallback subject, when no subject is given.
        /// </summary>
        private void SendAlarmsLogEmail(string appName, string appVers, string logCsvFilePath, string subject = "")
        {
            if (!string.IsNullOrEmpty(logCsvFilePath))
            {
                string[] attachments = new string[] { logCsvFilePath };
                // The draft gets the given or fallback subject, an empty body and three empty
                // string arrays. The CSV path is its only attachment.
                IoC.Instance.Resolve<IMailSender>().ShowDraft(!string.IsNullOrEmpty(subject) ? subject : $"Alarm log for: {appName} v{appVers}", string.Empty, false, new string[0], new string[0], new string[0], attachments);
            }
        }

        private void ParamName_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Value trigger a full reload. Other property notifications from the
            // alarm parameters are ignored.
            if (e.PropertyName == "Value")
            {
                LoadAlarmsData();
            }
        }

        private void EnableLogReset_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the log-clear parameter reloads both lists.
            LoadAlarmsData();
        }

        private void EnableAlarmReset_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any property change on the alarm-clear parameter reloads both lists, so the view
            // reflects alarms cleared by a reset.
            LoadAlarmsData();
        }
    }
}
