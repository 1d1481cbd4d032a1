/*
 * Loads a commissioning workspace from several kinds of connection and exports stored device logs
 * by mail. The Modbus path runs in two steps: GetReportSlaveID reads the node's report, and
 * LoadWorkspaceModbus takes that report and runs the loading task. The Armilla, Pgdx and CpcoWeb
 * paths each store a backend in HttpManager and build a watch factory. They then call
 * LoadWorkspaceHttp, which resets the previous workspace, checks cloud content and loads the
 * project inside a loading operation. The methods share the Channel, HttpManager, TargetOemInfo
 * and DeviceInfo members, and LoadWorkspaceHttp reads the OV identity that LoadWorkspaceCpcoWeb
 * writes into TargetOemInfo. The logging helpers write framed blocks to LoggerTrace, and
 * SendPeriodicLogs turns recent database logs into Excel attachments.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices;
using ObvaVex.Components.Services;
using ObvaVex.Communication;
using ObvaVex.Targeting;
using Applica.Http;
using Applica.Resources;
using Rendarel.Utils;
using Rendarel.Armilla;
using Rendarel.Pgdx;
using Applica.CpcoWeb;
using Rendarel.Services.Contracts;
using Newtonsoft.Json.Linq;

namespace Rendarel.Services
{
    /// <summary>
    /// III cc workspace designer
    /// </summary>
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        public void LogNfcHeader(DataModels.NFC.NFCHeader nfcHeader)
        {
            // A null header still writes a framed block that says so, so the trace shows that an
            // NFC connection was attempted without header data.
            if (nfcHeader == null)
            {
                LoggerTrace.Write(
                    "-------------------- connection info - NFC Header --------------------",
                    "nfcHeader is null",
                    "---------- ---------- ---------- ---------- ---------- ----------"
                );
                return;
            }
            // The OV lines fall back to the plain MachineCode and OEMId when OvOEMId is not valid,
            // so they always show an identity. The serial number is printed as 16 uppercase hex
            // digits, so 255 becomes 00000000000000FF.
            Utils.LoggerTrace.Write(
                   "-------------------- connection info - NFC Header --------------------",
                   "MachineCode = " + nfcHeader.OEMInfoHeader.MachineCode,
                   "OV_MachineCode = " + (nfcHeader.OEMInfoHeader.OvOEMId.IsValid() ? nfcHeader.OEMInfoHeader.OvMachineCode : nfcHeader.OEMInfoHeader.MachineCode),
                   "OemField1 = " + nfcHeader.OEMInfoHeader.OEMField1,
                   "OemField2 = " + nfcHeader.OEMInfoHeader.OEMField2,
                   "OemField3 = " + nfcHeader.OEMInfoHeader.OEMField3,
                   $"OemId = {nfcHeader.OEMInfoHeader.OEMId}",
                   $"OV_OemID = {(nfcHeader.OEMInfoHeader.OvOEMId.IsValid() ? nfcHeader.OEMInfoHeader.OvOEMId : nfcHeader.OEMInfoHeader.OEMId)}",
                   $"ProductionDate = {nfcHeader.OEMInfoHeader.OEMProductionDate.FromDeviceTime()}",
                   "FirmwareVersion = " + ObvaVex.Communication.CommMasterTypes.DevVer.Format(nfcHeader.DeviceInfoNfcHeader.FirmwareVersion),
                   "BootloaderVersion = " + ObvaVex.Communication.CommMasterTypes.DevVer.Format(nfcHeader.DeviceInfoNfcHeader.BootloaderVersion),
                   "SerialNumber = " + $"{nfcHeader.DeviceInfoNfcHeader.SerialNumber:X16}",
                   "ProjectVersion = " + nfcHeader.StoneNfcHeader.ProjectVersion,
                   "---------- ---------- ---------- ---------- ---------- ----------"
               );
        }

        /// <summary>
        /// Writes the raw response bytes between the same banner lines used by the other connection
        /// logs.
        /// </summary>
        public void LogSlaveResponse(Modbus.ModbusReportSlaveResponse slaveIdResponse)
        {
            if (slaveIdResponse == null)
            {
                LoggerTrace.Write(
                    "-------------------- connection info - Slave Response --------------------",
                    "slaveIdResponse is null",
                    "---------- ---------- ---------- ---------- ---------- ----------"
                );
                return;
            }
            // Each network byte becomes two uppercase hex digits, joined by single spaces, so the
            // bytes 1 and 171 log as "01 AB".
            Utils.LoggerTrace.Write(
                   "-------------------- connection info - Slave Response --------------------",
                   string.Join(" ", slaveIdResponse?.Data.NetworkBytes.Select(x => $"{x:X2}")),
                   "---------- ---------- ---------- ---------- ---------- ----------"
               );
        }

        public void LogRemoteConnection()
        {
            Utils.LoggerTrace.Write(
                   "-------------------- connection info - REMOTE --------------------",
                   " to be added",
                   "---------- ---------- ---------- ---------- ---------- ----------"
               );
        }

        /// <summary>
        /// With params, calling this with no arguments gives an empty array, not null. The null
        /// branch is reached only when a caller passes null explicitly.
        /// </summary>
        public void LogServiceConnection(params string[] serviceData)
        {
            if (serviceData == null)
            {
                LoggerTrace.Write(
                        "-------------------- connection info - Service --------------------",
                        "serviceData is null",
                        "---------- ---------- ---------- ---------- ---------- ----------"
                    );
                return;
            }
            // Unlike the other helpers, this writes the caller's lines as given, with no banner
            // lines added.
            Utils.LoggerTrace.Write(serviceData);
        }

        /// <summary>
        /// Call LoadWorkspace by managing pop-up help the user select a project
        /// (used also for NFC connection type)
        /// </summary>
        /// <returns>True if the workspace has been successfully loaded</returns>
        public bool LoadWorkspaceNFC(DataModels.NFC.NFCHeader nfcHeader)
        {
            // Stays false unless the loading action assigns it, so a load that never runs reports
            // failure.
            bool result = false;
            var operation = new LoadingOperation(
                message: CommissioningStrings.CheckingCloudContent,
                title: string.Format(CommissioningStrings.LoadWorkspaceTitle, 1, 2));

            // This uses the synchronous ExecuteOperation rather than the async variant used
            // elsewhere, because the result is captured through the closure and returned to the
            // caller right after.
            LoadingService.ExecuteOperation(operation,
                action: () =>
                {
                    result = LoadWorkspace(nfcHeader);
                }
            );
            return result;
        }

        public Modbus.ModbusReportSlaveResponse GetReportSlaveID(ICommChannel channel, string name, byte? modbusNode)
        {
            // Channel is stored and the connection is marked alive before any prompt, so the
            // legacy start below uses this channel.
            this.Channel = channel;
            IsConnectionAlive = true;
            if (!modbusNode.HasValue)
            {
                // Reads the last node entered for this product name. If none is stored, the prompt
                // defaults to 1.
                RegistryService.TryGetValue(RegistryKeys.GetProductKey("ModbusNode", name ?? string.Empty), out string defaultModbusNode, 1.ToString());
                string modbusString = DialogService.RequestInput(new DialogInputSettings(
                    icon: "(1-247)",
                    message: ApplicaStrings.DigitModbusNode,
                    inputType: DialogInputType.Custom,
                    validationCallback: (s) =>
                    {
                        // Rejects any text that is not a byte in 1 to 247. For example, "0" and
                        // "300" return the range message, while "12" returns null and is accepted.
                        if (!byte.TryParse(s, out var value) || value < 1 || value > 247)
                        {
                            return string.Format(ApplicaStrings.ValueMustBeBetween, 1, 247);
                        }
                        else
                        {
                            return null;
                        }
                    })
                {
                    DefaultValue = defaultModbusNode
                });
                // Empty or whitespace input, such as from a cancelled dialog, ends the call with
                // null and leaves the registry unchanged.
                if (string.IsNullOrWhiteSpace(modbusString))
                {
                    return null;
                }
                // Saves the entered node under the same product key, so the next prompt for this
                // name shows it as the default.
                RegistryService.TrySetValue(RegistryKeys.GetProductKey("ModbusNode", name ?? string.Empty), modbusString);
                modbusNode = Convert.ToByte(modbusString);
            }
            // Starts legacy communication without a slave response, without delay and with a token
            // that cannot be cancelled. The report request on the next line depends on this.
            LegacyManager.StartLegacyComm(null, channel, false, CancellationToken.None);
            // Every result, including null, is logged before it is returned.
            var result = LegacyManager.GetReportSlaveID(modbusNode.Value);
            LogSlaveResponse(result);
            return result;
        }

        public void LoadWorkspaceModbus(ICommChannel channel, bool useDefaultProfile, bool useDelay, Modbus.ModbusReportSlaveResponse slaveIDResponse)
        {
            // A Bluetooth LE channel with no slave response is treated as unloadable: the user
            // sees an error and the workspace closes. Other channel types go on without starting
            // legacy communication.
            if (slaveIDResponse == null && channel is CommChannelBluetoothLE)
            {
                DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Error, DialogButton.OK));
                Close();
                return;
            }
            Channel = channel;

            // The handler is subscribed before loading starts, so status changes raised during
            // loading reach it.
            if (Channel != null) Channel.ConnectionStatusChanged += Channel_ConnectionStatusChanged;
            // This token goes to both StartLegacyComm and LoadWorkspaceTask, so both see one
            // shared cancellation.
            var cts  = new System.Threading.CancellationTokenSource();
            // The title is formatted with 1 and 4, while the NFC and HTTP loads use 1 and 2.
            var operation = new LoadingOperation(
               message: CommissioningStrings.RetrieveDevInfo,
               title: string.Format(CommissioningStrings.LoadWorkspaceTitle, 1, 4));
            LoadingService.ExecuteOperationAsync(operation,
                    action: () =>
                    {
                        if (slaveIDResponse != null)
                        {
                            // NOTE: StartLegacyComm can return a different Channel than the one passed as parameter.
                            //       For example when using serial channel trough service port enabler
                            LegacyManager.StartLegacyComm(slaveIDResponse, Channel, useDelay, cts.Token);
                            // Re-reading the channel from the legacy master means the loading task
                            // below uses the channel that was actually opened.
                            this.Channel = LegacyManager.Master.Channel;
                        }

                        // RunSynchronously runs the returned task on the loading operation's
                        // thread. The task must not already be started, or the call throws.
                        LoadWorkspaceTask(cts, operation, useDelay, slaveIDResponse, useDefaultProfile).RunSynchronously();
                    }
             );
        }

        public void LoadWorkspaceArmilla(string oemID,
            string projectGUID, string version, string machineCode,
            ParameterInfo[] parametersInfo, LanguageData[] metricsLanguages,
            string token, string tenant, string user,  string password,
            string plant, string device)
        {
            // Only a placeholder block is logged for remote connections.
            LogRemoteConnection();
            // HttpManager is the shared member that LoadWorkspaceHttp subscribes to and drives, so
            // it must be set before that call.
            HttpManager = new ArmillaManager(token, tenant, plant, device);
            ArmillaDeviceName = device;
            ArmillaPlant = plant;
            // Create ArmillaWatch, ie the object that monitor variables
            Func<ParameterInfo, BaseHttpWatch> createWatch = (ParameterInfo parameterInfo) => { return new ArmillaWatch(HttpManager, parameterInfo); };
            LoadWorkspaceHttp(oemID, projectGUID, version, machineCode, parametersInfo, metricsLanguages, createWatch, null);
        }

        #region HTTP

        public void LoadWorkspacePgdx(string oemID,
            string projectGUID, string version, string machineCode,
            ParameterInfo[] parametersInfo, LanguageData[] metricsLanguages,
            string token, string ip)
        {
            HttpManager = new PgdxManager(token, ip);
            // Starting to monitor activates the fixed parameter group on the device, and `.Result`
            // blocks until the request completes.
            HttpManager.OnStartMonitoring = () =>
            {
                _ = PgdxApi.ActivateGroup(ip, token, "AppGrp").Result;
            };
            // Stopping deactivates the same group and then logs out, one blocking request after
            // the other.
            HttpManager.OnStopMonitoring = () =>
            {
                _ = PgdxApi.DeactivateGroup(ip, token, "AppGrp").Result;
                _ = PgdxApi.Logout(ip).Result;
            };

            // Create PgdxWatch, ie the object that monitor variables
            Func<ParameterInfo, BaseHttpWatch> createWatch = (ParameterInfo parameterInfo) => { return new PgdxWatch(HttpManager, parameterInfo); };
            // No filter names are passed, so the project is loaded from parametersInfo alone.
            LoadWorkspaceHttp(oemID, projectGUID, version, machineCode, parametersInfo, metricsLanguages, createWatch, null);
        }

        public void LoadWorkspaceCpcoWeb(
            string oemID,
            string projectGUID, string version, string machineCode,
            string[] parametersNames,string ip, IList<string> serviceTxt)
        {
            HttpManager = new CpcoWebManager(ip);
            // The firmware and bootloader versions are set to empty, since the CpcoWeb path gets
            // no device header to read them from.
            DeviceInfo = new ObvaVex.Commissioning.DataModels.DeviceInfoData
            {
                FirmwareVersion = string.Empty,
                BootloaderVersion = string.Empty
            };

            // Service text entries are expected as key=value pairs. Each lookup takes the first
            // entry that starts with the key and keeps the text after the first '='.
            var hwCodeIndex = serviceTxt.FirstOrDefault(s => s.StartsWith("HWCode"))?.Split('=')[1];
            var machineTypeIndex = serviceTxt.FirstOrDefault(s => s.StartsWith("MachineType"))?.Split('=')[1];
            var fwReleaseIndex = serviceTxt.FirstOrDefault(s => s.StartsWith("FWRelease"))?.Split('=')[1];
            // ProjectVersion and both product paths are set here, before LoadWorkspaceHttp, so
            // they match the version being loaded.
            ProjectVersion = version;
            Paths.SetProductPath(oemID, projectGUID, ProjectVersion,machineCode);
            PersonalPaths.SetProductPath(oemID, projectGUID, ProjectVersion, machineCode);
            // oemID must be a GUID string, or the Guid constructor throws. The OV fields come from
            // the service text: with "OV_MachineCode=M1", OV_MachineCode becomes "M1"; if the key
            // is missing it becomes empty; an OV_OemId that is missing or not a GUID gives
            // Guid.Empty.
            TargetOemInfo = new ObvaVex.Communication.CommMasterTypes.OemInfo
            {
                MachineCode = machineCode,
                OemId = new Guid(oemID),
                OV_MachineCode = serviceTxt.FirstOrDefault(s => s.StartsWith("OV_MachineCode"))?.Split('=')[1] ?? string.Empty,
                OV_OemID = Guid.TryParse(serviceTxt.FirstOrDefault(s => s.StartsWith("OV_OemId"))?.Split('=')[1], out Guid ovOemId) ? ovOemId : Guid.Empty
            };

            // Create CpcoWebWatch, ie the object that monitor variables
            Func<ParameterInfo, BaseHttpWatch> createWatch = (ParameterInfo parameterInfo) => { return new CpcoWebWatch(HttpManager, parameterInfo); };
            // Parameter info and languages are passed as null, and the parameter names go in as
            // the filter. The data analyzer below therefore gets null for its driver and names.
            LoadWorkspaceHttp(oemID, projectGUID, version, machineCode, null, null, createWatch, parametersNames);
        }
        #endregion

        /// <summary>
        /// Load the workspace with the highest version from disk, download or cloud.
        /// If cloud content is up to date then download project, tools and target if missing.
        /// If nfc is null, then only data analyzer and target will be downloaded from cloud if missing
        /// </summary>
        public void LoadWorkspaceHttp(string oemID,
            string projectGUID, string version, string machineCode,
            ParameterInfo[] parametersInfo, LanguageData[] metricsLanguages,
            Func<ParameterInfo,BaseHttpWatch> createWatch,
            string[] filterNames)
        {
            // The handler is attached before the async operation starts, and the action's finally
            // block detaches it, so it is active only while this load runs.
            HttpManager.ConnectionLost += HttpManager_ConnectionLost;

            // Load Workspace operation
            var operation = new LoadingOperation(
                message: CommissioningStrings.CheckingCloudContent,
                title: string.Format(CommissioningStrings.LoadWorkspaceTitle, 1, 2));

            LoadingService.ExecuteOperationAsync(operation,
                action: () =>
                {       

                    // Runs these steps in order: reset the previous state, build the analyzer and
                    // OEM identity, read local folders, check cloud content (which may download),
                    // read local folders again, load the project, clean up storage, and record the
                    // string folder. Any early return or exception still reaches the finally
                    // block.
                    try
                    {
                        // Refresh String Table download manager
                        CommissioningStrings.Reset();
                        // Update Metrics Languages
                        MetricsLanguages.RemoveRange(MetricsLanguages.Where(l => l.Language != ObvaVex.Targeting.Language.English));
                        MetricsLanguages.AddRange(metricsLanguages ?? new LanguageData[0]);

                        // Remove data from previous workspace
                        ParametersInfo.Clear();
                        // ZoomState, the style file, the project fields and the status message are
                        // cleared so that nothing from the previous workspace stays visible during
                        // loading.
                        ZoomState = null;
                        var ovOemInfo = TargetOemInfo; // the OV identity that LoadWorkspaceCpcoWeb read from the service
                        // Cleared while the reset steps below run, then rebuilt from oemID and
                        // machineCode. The OV fields are copied from the value saved on the line
                        // above, so they are whatever TargetOemInfo held on entry.
                        TargetOemInfo = default;
                        LoadAndAssignOemStyleFile(null, null, null); // Pass null NFC header because client is switched to DB or download, as soon as files have been copied will have nfc header there
                        // Project fields are cleared here and filled again when the project loads
                        // below.
                        SetProjectFields(null, null);
                        StatusMessage = string.Empty;

                        // Create data analyzer data structure
                        DataAnalyzer = new Utils.JsonDataAnalyzer(
                            driverSetup: parametersInfo?.Where(p => p.Driver != null)?.Select(p => p.Driver)?.FirstOrDefault(),
                            namesSetup: parametersInfo?.Select(p => p.Name)?.ToArray(),
                            versionSetup: version,
                            keysSetup: new string[2] { oemID, projectGUID },
                            machineCodeSetup: machineCode);

                        // Retrieve oem info
                        TargetOemInfo = new ObvaVex.Communication.CommMasterTypes.OemInfo
                        {
                            OemId = new Guid(oemID),
                            MachineCode = machineCode,
                            OV_MachineCode = ovOemInfo.OV_MachineCode,
                            OV_OemID = ovOemInfo.OV_OemID
                        };

                        // Check local folders, search project version and load string files
                        ShellInfo = HttpManager.GetInfoToLoadLocalFolders(new ObvaVex.Targeting.ModelInfoFolder(oemID, projectGUID, machineCode, version));

                        // Check cloud content again if the object should download from web (if from web the status is not checked yet)
                        // NOTE: this will also download missing projects, tools and targets
                        if (HttpManager.CheckCloudContent(this) != CheckCloudContentResult.Success)
                        {
                            // A failed cloud check shows the error, closes the workspace and
                            // returns before any project is loaded. The finally block still
                            // detaches the connection-lost handler.
                            DialogService.ShowLocalizedMessage(CommissioningStrings.CheckingCloudContent + CommissioningStrings.Separator + CommissioningStrings.DownloadError, DialogMessageType.Error);
                            Close();
                            return;
                        }

                        // Refresh ShellInfo again and (updated download)
                        ShellInfo = HttpManager.GetInfoToLoadLocalFolders(new ObvaVex.Targeting.ModelInfoFolder(oemID, projectGUID, machineCode, version));

                        // Load project
                        CloudProjectInfo info = new CloudProjectInfo
                        {
                            ParametersInfo = parametersInfo
                        };
                        // The identifiers are applied after ParametersInfo is set in the
                        // initializer. The folder info used by the load comes from the second
                        // ShellInfo read, taken after the cloud download.
                        info.Init(oemID, projectGUID, version, machineCode);
                        // createWatch is called for each monitored parameter, and filterNames is
                        // passed through unchanged. Only the CpcoWeb path passes a non-null
                        // filter.
                        base.LoadProject(ShellInfo, info, createWatch, filterNames);

                        // Finally cleanup server folder
                        HttpManager.CleanupCloudStorage();

                        // Store opened string folder
                        HttpManager.SetStringFolderOnSettings(new ObvaVex.Targeting.ModelInfoFolder(oemID, projectGUID, machineCode, version), true);
                    }
                    finally
                    {
                        // Reset client to DB
                        HttpManager.ConnectionLost -= HttpManager_ConnectionLost;
                    }
                }
            );
        }


        #region Profiles
        /// <summary>
        /// Set the active profile from connection or from profiles.xml if cancellation token is null.
        /// </summary>
        public string SetProfile(System.Threading.CancellationToken? token = null)
        {
            // A null profile collection and an empty one both produce the missing-profiles
            // message.
            var profileNames = Workspace.Profiles?.Select(p => p.Name).ToArray();
            if (profileNames == null || profileNames.Length == 0)
            {
                return ApplicaStrings.MissingProfiles;
            }

            // Find associated profile
            var activeProfile = TryAccessToProfile(token);
            // Returns null when a profile was found and made active, or the error text otherwise,
            // so callers check for null to detect success.
            if (activeProfile != null)
            {
                ActiveProfile = activeProfile;
                return null;
            }
            else
            {
                return ApplicaStrings.MissingProfiles;
            }
        }
        #endregion

        #region Transfert _ Firmware _ Diagnostic
        /// <summary>
        /// Call a dialog to inform user if there are logs stored on the db that has not been sent already
        /// </summary>
        public void SendPeriodicLogs()
        {
            // The feature is off unless the registry enables it, because the default is false.
            RegistryService.TryGetValue<bool>("LogExportFeature", out bool logExportEnabled, false);
            if (!logExportEnabled)
            {
                return;
            }
            // The device serial number is used as the key that matches stored logs to this device.
            string deviceUUID = DeviceInfo?.SerialNumber;
            if (string.IsNullOrWhiteSpace(deviceUUID)) 
            {
                return;
            }
            // Only the existence of logs is checked here, so no loading operation is started for a
            // device that has none.
            var logList = IoC.Instance.Resolve<ILogsDbService>().HasLogsForDevice(deviceUUID);
            if (!logList)
            {
                return;
            }

            LoadingOperation operation = new LoadingOperation(null, ApplicaStrings.PleaseWait);
            LoadingService.ExecuteOperationAsync(operation,
                action: () =>
            {
                // Every failure is caught and only its message is written to the console, so
                // exceptions never leave the loading action and the user sees no error.
                try
                {
                    // The retention window defaults to 1 day. The mail recipients and the
                    // attachment base name default to null.
                    RegistryService.TryGetValue<int>("LogExportPeriodDayCount", out int logStoredDayCount, 1);
                    RegistryService.TryGetValue<string>("LogExportDefaultMail", out string defaultMail, null);
                    RegistryService.TryGetValue<string>("LogExportDefaultAttachmentFileName", out string logFileName, null);
                    List<string> attachments = new List<string>();
                    // A blank Bluetooth device name becomes "noname", so deviceName is never null
                    // at the file-name step.
                    string deviceName = !string.IsNullOrWhiteSpace(this.BleDeviceName) ? this.BleDeviceName.Trim() : "noname";
                    var unixTimestamp = Convert.ToUInt32((DateTime.UtcNow - DateAndTime.MinValue).TotalSeconds);
                    // Logs are kept when they match the device and are younger than 24 ×
                    // logStoredDayCount hours. With the default of 1 day, a log 30 hours old is
                    // dropped. One group is made per LogId.
                    var logsByType = IoC.Instance.Resolve<ILogsDbService>().GetItemsAsync().GetAwaiter().GetResult()
                        .Where(l => l.DeviceUUID == deviceUUID)
                        .Where(l => TimeSpan.FromSeconds(unixTimestamp - l.Timestamp).TotalHours < 24 * logStoredDayCount)
                        .GroupBy(log => log.LogId)
                        .ToList();
                    // When no log falls inside the window, the method returns without asking the
                    // user anything.
                    if (logsByType != null && logsByType.Count() == 0)
                    {
                        return;
                    }
                    var result = DialogService.ShowMessage(new DialogMessageSettings(
                        ApplicaStrings.LogFeatureAskToSendExport, 
                        ApplicaStrings.LogFeatureExportSettings, 
                        DialogMessageType.Question, 
                        DialogButton.YesNo
                        ));

                    // Any answer other than Yes ends the export without writing files.
                    if (result != DialogResult.Yes)
                    {
                        return;
                    }

                    // Each LogId group produces its own workbook.
                    logsByType.ForEach(logIdGroup =>
                    {
                        // The name is the base name (PeriodicLogsExport if none is configured),
                        // then the device name, the group's first log name and the UTC day as
                        // yyyy-MM-dd, then .xlsx. An example is "PeriodicLogsExport - noname -
                        // <log name> - <day>.xlsx".
                        string path = Path.Combine(ObvaVex.Commissioning.CommissioningConstants.DatabasesDir,
                        string.IsNullOrWhiteSpace(logFileName) ? "PeriodicLogsExport" : logFileName) + $" - {deviceName ?? "noDeviceName"} - {logIdGroup.FirstOrDefault()?.LogName ?? "noLogName"} - {DateTime.UtcNow.ToString("yyyy-MM-dd")}.xlsx";
                        // One row is built per distinct timestamp string, with rows sorted by that
                        // string and each row's logs sorted by variable name.
                        var excelValues = logIdGroup
                                            .GroupBy(log => log.TimeStampString).OrderBy(timeStampGroup => timeStampGroup.Key)
                                            .Select(timestampGroup => new LogsForTimestamp
                                            {
                                                Timestamp = timestampGroup.Key,
                                                AssociatedLogs = timestampGroup.OrderBy(log => log.VarName).ToList()
                                            }).ToList();

                        // Maps parameter names to their descriptions, taking only the variables in
                        // the first timestamp row, ordered by their position in that row. Groups
                        // from GroupBy are never empty, so First() always finds a row.
                        var logDict = this.Workspace.Parameters.Where(param => excelValues.First().AssociatedLogs.Select(l => l.VarName).Contains(param.Name))
                                                               .Select(param => new Tuple<string, string>(param.Name, param.Description))
                                                               .OrderBy(t => excelValues.First().AssociatedLogs.Select(l => l.VarName).IndexOf(t.Item1))
                                                               .ToDictionary(t => t.Item1, t => t.Item2);

                        ExcelUtils.WriteTwoWayTable(path, excelValues, logDict);

                        // Only files that exist after writing are attached, so a failed write is
                        // skipped rather than sent.
                        if (File.Exists(path))
                        {
                            attachments.Add(path);
                        }
                    });

                    // The mail title combines the device name with the OV machine code and the
                    // model version.
                    string armillaDeviceName = TargetOemInfo.OV_MachineCode;
                    string modelVersion = Workspace.Info?.Version;
                    string mailTitle = "Periodic logs for device: " + deviceName + " [" + armillaDeviceName + " v" + modelVersion + "]";
                    // The default address setting is split on commas into recipients; when it is
                    // unset, null is passed.
                    SendAttachmentsViaMail(mailTitle, attachments, defaultMail?.Split(','));

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.Message);
                }
                }
            );

        }
        #endregion
    }
}
