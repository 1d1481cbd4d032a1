/*
 * Loads a device workspace as one unstarted Task. It first reads the identity response to set the
 * project version, OEM info, serial number and product paths. It then gets commissioning info from
 * the board or from local layout files, ensures the cloud package and gathers workspace data,
 * languages and profiles. When a Logs layout exists, it reads device logs while a geolocation
 * lookup runs, then caches the logs. Finally it loads the workspace, attaches Modbus watches,
 * selects a profile and starts monitoring. Each failed stage shows a dialog and closes the
 * workspace, and the connection is checked again between stages.
 */
using Rendarel.Modbus;
using Applica.Resources;
using Rendarel.Utils;
using Pribero.Compiler.DataModel;
using Pribero.Compiler.Helpers;
using CsvHelper;
using File2CFHelper.HighLevel;
using File2CFHelper.HighLevel.CT;
using GDS.XLSX;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Client;
using ObvaVex.Communication;
using static ObvaVex.Communication.CommMasterTypes;
using ObvaVex.Components;
using ObvaVex.Components.Resources;
using ObvaVex.Components.Services;
using ObvaVex.InternalErrors;
using ObvaVex.Modbus.Device;
using ObvaVex.Modbus.IO;
using ObvaVex.Services;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Targeting.DataLogs;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Rendarel.Services
{
    /// <summary>
    /// Workspace instance for Mobile. Handles the workspace lifecycle
    /// </summary>
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        /// <summary>
        /// Ensures that all the information required to load a workspace is downloaded and available
        /// </summary>
        /// <param name="cts"></param>
        /// <param name="operation"></param>
        /// <param name="useDelay"></param>
        /// <param name="idResponse"></param>
        /// <param name="useDefaultProfile"></param>
        /// <returns></returns>
        private Task LoadWorkspaceTask(CancellationTokenSource cts, LoadingOperation operation, Boolean useDelay, ModbusReportSlaveResponse idResponse, Boolean useDefaultProfile)
        {
            // new Task creates a task that has not been started, so the caller must call Start and
            // can observe completion. All failures are reported through dialogs rather than
            // through the task's exception state, because the body catches every exception.
            return new Task(() =>
            {
                try
                {
                    // In boot mode only the firmware update runs and loading stops here. The
                    // finally block below still runs, as it does on every return inside the try.
                    if (LegacyManager.IsInBootMode)
                    {
                        UpdateFirmware();
                        return;
                    }

                    // Keep-alive and the WriteExecuted handler are enabled before any of the
                    // device reads below, so those transactions are covered by them.
                    IsKeepAliveActive = true;
                    ((ModbusDevice)LegacyManager.ModbusMaster).Transport.WriteExecuted += Transport_WriteExecuted;

                    // Stays 0 unless a v2 legacy or v3 Standard section supplies a UUID. The
                    // serial number is formatted from this value, and it is also passed to the log
                    // caching calls.
                    ulong deviceUUIDPribero = 0;

                    // Empty version strings give DeviceInfo known non-null values before anything
                    // else reads it.
                    this.DeviceInfo = new DeviceInfoData
                    {
                        FirmwareVersion = string.Empty,
                        BootloaderVersion = string.Empty
                    };

                    // This version is provisional, for example HWCode 5, MachineType 12 and
                    // FWRelease 3 give "5.12.3". A v3 Applica section or board commissioning info
                    // can overwrite it below.
                    ProjectVersion = $"{idResponse.Data.HWCode}.{idResponse.Data.MachineType}.{idResponse.Data.FWRelease}";

                    // At least one v2 legacy firmware section or v3 Applica section is required.
                    // Without one there is no source for OEM info or product paths, so the
                    // workspace is closed.
                    if (!idResponse.Data.OptionalSections.Any(option =>
                        option.SectionType == OptionalSectionType.v2_Legacy_PJ_Firmware
                        || option.SectionType == OptionalSectionType.v3_Applica))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    // The v2 legacy section marks the target as legacy and fills TargetOemInfo
                    // with empty override fields. It also points both path sets at the legacy
                    // project.
                    var firmwareV2Option = idResponse.Data.OptionalSections.FirstOrDefault(option => option.SectionType == OptionalSectionType.v2_Legacy_PJ_Firmware);

                    if (firmwareV2Option != null)
                    {
                        var legacyPJ = (LegacyPJFirmwareOptionalSection)firmwareV2Option;
                        LegacyTarget = true;
                        deviceUUIDPribero = legacyPJ.UUIDPribero;
                        TargetOemInfo = new OemInfo
                        {
                            MachineCode = legacyPJ.MachineCode,
                            OemId = legacyPJ.OemID,
                            OV_MachineCode = string.Empty,
                            OV_OemID = Guid.Empty
                        };

                        // Paths and PersonalPaths are kept in step with the same OEM, project,
                        // version and machine code. Later steps read folders and the manifest from
                        // Paths.
                        Paths.SetProductPath(TargetOemInfo.OemId, legacyPJ.ProjectID, this.ProjectVersion, TargetOemInfo.MachineCode);
                        PersonalPaths.SetProductPath(TargetOemInfo.OemId, legacyPJ.ProjectID, ProjectVersion, TargetOemInfo.MachineCode);
                    }

                    // The v3 Standard section contributes only the UUID. Because it is checked
                    // after the v2 section, its UUID wins when both sections are present.
                    var firmwareStandardOption = idResponse.Data.OptionalSections.FirstOrDefault(option => option.SectionType == OptionalSectionType.v3_Standard);

                    if (firmwareStandardOption != null)
                    {
                        var standard = (StandardOptionalSection)firmwareStandardOption;
                        deviceUUIDPribero = standard.UUIDPribero;
                    }

                    // Checked last, so when both v2 and v3 Applica sections are present, the v3
                    // values replace TargetOemInfo, ProjectVersion and both product paths.
                    var firmwareV3Option = idResponse.Data.OptionalSections.FirstOrDefault(option => option.SectionType == OptionalSectionType.v3_Applica);

                    if (firmwareV3Option != null)
                    {
                        var v3 = (ApplicaOptionalSection)firmwareV3Option;
                        ProjectVersion = v3.ProjectRelease;
                        TargetOemInfo = new OemInfo
                        {
                            MachineCode = v3.MachineCode,
                            OV_MachineCode = v3.OvMachineCode,
                            OemId = v3.OemID,
                            OV_OemID = v3.OvOemID
                        };

                        // When OV_OemID passes IsValid, the override OEM ID and override machine
                        // code are used together for the paths. Otherwise the base pair is used,
                        // so the two values never come from different sources.
                        var oemGuid = TargetOemInfo.OV_OemID.IsValid() ? TargetOemInfo.OV_OemID : TargetOemInfo.OemId;
                        var machineCode = TargetOemInfo.OV_OemID.IsValid() ? TargetOemInfo.OV_MachineCode : TargetOemInfo.MachineCode;

                        Paths.SetProductPath(oemGuid, v3.ProjectID, this.ProjectVersion, machineCode);
                        PersonalPaths.SetProductPath(oemGuid, v3.ProjectID, ProjectVersion, machineCode);
                    }

                    //in order to get the working device uid we don't need to detect the application
                    DeviceInfo.SerialNumber = string.Format("{0:X16}", deviceUUIDPribero);

                    // The connection is checked again before each stage that talks to the device.
                    // A lost channel shows ConnectionLost and closes the workspace instead of
                    // failing partway through a device call.
                    if (!(Channel?.Connected ?? false))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ConnectionLost, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    //try to get application information from boards, but ignore errors
                    LegacyManager.GetCommissioningInfo(out var oemInfoAndApplicationInfo, idResponse.SlaveAddress, operation);
                    // When the board returns commissioning info, its version replaces
                    // ProjectVersion. The paths are then re-set with their current OEM, product
                    // and machine code, so only the version part changes.
                    if (oemInfoAndApplicationInfo != null)
                    {
                        //project information
                        ProjectVersion = oemInfoAndApplicationInfo.Info.Version;
                        Paths.SetProductPath(Paths.OemId, Paths.ProductId, ProjectVersion, Paths.MachineCode);
                        PersonalPaths.SetProductPath(PersonalPaths.OemId, PersonalPaths.ProductId, ProjectVersion, PersonalPaths.MachineCode);
                    }

                    if (!(Channel?.Connected ?? false))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ConnectionLost, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    // The progress title is numbered "2 of 4" here, and the later stages use 3 and
                    // 4, giving the user a four-step sequence.
                    operation.Title = string.Format(CommissioningStrings.LoadWorkspaceTitle, 2, 4);
                    operation.Message = CommissioningStrings.CheckingCloudContent;
                    // Returns an error string, not an exception. A non-empty string is shown as a
                    // warning and loading still continues.
                    var errorMessage = WorkspacePackageProvider.EnsureWorkspacePackage(Paths, operation, false, GetDeviceIdiom(),
                        GetCategoryTargetToDownload(), GetCategoriesToDownload(), GetLanguagesToDownload(), GetEnvironment(),
                        GetTenant(), GetToken());

                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(errorMessage, ComponentsStrings.Error, DialogMessageType.Warning, ObvaVex.Components.Services.DialogButton.Okay));
                    }

                    // Must follow the SetProductPath calls above, because ManifestFilePath is
                    // derived from the current product path.
                    this.ProductManifest = ProductManifest.Load(Paths.ManifestFilePath);

                    // Without board info, the memory layout folder is searched as a fallback. An
                    // .stc file is tried first, then an ISAI .xml file when a v3 Applica section
                    // exists, then a .2cf file when both Applica and pCO sections exist. Each
                    // later match overwrites an earlier result.
                    if (oemInfoAndApplicationInfo == null)
                    {
                        if (Directory.Exists(Paths.MemoryLayoutFolder))
                        {
                            var stcFile = Directory.GetFiles(Paths.MemoryLayoutFolder, "*.stc").FirstOrDefault();
                            if (stcFile != null)
                            {
                                oemInfoAndApplicationInfo = CommissioningInfo.Load(stcFile);
                            }

                            //isai case
                            //search for a .xml file
                            var applicaOption = idResponse.Data.OptionalSections.FirstOrDefault(option => option.SectionType == OptionalSectionType.v3_Applica) as ApplicaOptionalSection;
                            // The extension is matched after ToLower, so ".XML" and ".xml" are
                            // both accepted. The .stc lookup above relies on the search pattern
                            // instead.
                            var xmlPath = Directory.GetFiles(Paths.MemoryLayoutFolder, "*", SearchOption.TopDirectoryOnly).FirstOrDefault(f => f.ToLower().EndsWith(".xml"));
                            if (xmlPath != null && applicaOption != null)
                            {
                                oemInfoAndApplicationInfo = LoadCommissioningInfoFromIsaiXml(xmlPath, applicaOption);
                            }

                            //2cf case
                            //search for a .2cf file and a pco optional field
                            var cfcPath = Directory.GetFiles(Paths.MemoryLayoutFolder, "*", SearchOption.TopDirectoryOnly).FirstOrDefault(f => f.ToLower().EndsWith(".2cf"));
                            var pcoOption = idResponse.Data.OptionalSections.FirstOrDefault(option => option.SectionType == OptionalSectionType.v3_pCO) as PcoOptionalSection;

                            if (cfcPath != null && applicaOption != null && pcoOption != null)
                            {
                                oemInfoAndApplicationInfo = LoadCommissioningInfoFrom2CF(cfcPath, applicaOption, pcoOption);
                            }
                        }

                        // If no source produced commissioning info, there is nothing to describe
                        // the application, so loading ends with UnableToLoadWorkspace.
                        if (oemInfoAndApplicationInfo == null)
                        {
                            DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                            this.Close();
                            return;
                        }
                    }

                    //query the configuration webservice for more remote data
                    var data = TryGetWorkspaceData(oemInfoAndApplicationInfo);

                    // A null result from TryGetWorkspaceData is treated as a failed download, and
                    // the workspace is closed.
                    if (data == null)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.DownloadFailed, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    //project information
                    ApplicationInfo = oemInfoAndApplicationInfo.Info;

                    //gather all the possible languages
                    var languages = new List<LanguageData>(data.Languages);

                    // Languages embedded on the device are queried only when the web service
                    // returned none. A language whose Name is already in the list is skipped, so
                    // the first source wins on duplicates.
                    if (languages.Count == 0)
                    {
                        LegacyManager.GetLanguageData(out var embeddedLanguages, idResponse.SlaveAddress, operation);
                        // A null result from GetLanguageData becomes an empty array, so the loop
                        // simply adds nothing.
                        foreach (var embeddedLanguage in embeddedLanguages ?? new LanguageData[] { })
                        {
                            if (!languages.Any(item => item.Name == embeddedLanguage.Name))
                            {
                                languages.Add(embeddedLanguage);
                            }
                        }
                    }

                    // Languages from the first .2ct file are merged whether or not earlier sources
                    // gave any, again skipping names already present.
                    if (Directory.Exists(Paths.LocalizationsFolder))
                    {
                        var file2cfile = Directory.GetFiles(Paths.LocalizationsFolder, "*.2ct").FirstOrDefault();

                        if (file2cfile != null)
                        {
                            var file2ct = new File2CT();
                            file2ct.Load(file2cfile);

                            // Each .2ct language becomes a LanguageData named by its ISO name.
                            // Each key's value is the Description of its first translation, so a
                            // key with no translations would make First throw.
                            foreach (var file2ctLanguage in file2ct.LanguagesDefinition.Languages.Select(ld =>
                                            new LanguageData
                                            {
                                                Name = ld.Value.ISOName,
                                                Values = ld.Value.Keys.Select(l => new LanguageValue(l.Value.Name, l.Value.Translations.First().Value.Description)).ToArray()
                                            }))
                            {
                                if (!languages.Any(item => item.Name == file2ctLanguage.Name))
                                {
                                    languages.Add(file2ctLanguage);
                                }
                            }
                        }
                    }

                    //support legacy ct
                    if (languages.Count == 0)
                    {
                        // As a last resort, a single "default" language is built from the ISAI
                        // .xml entries, pairing each entry's n with its d. Any null along the
                        // section_list chain gives an empty value set instead of an exception.
                        if (Directory.Exists(Paths.MemoryLayoutFolder))
                        {
                            var xmlPath = Directory.GetFiles(Paths.MemoryLayoutFolder, "*", SearchOption.TopDirectoryOnly).FirstOrDefault(f => f.ToLower().EndsWith(".xml"));

                            if (xmlPath != null)
                            {
                                var section_list = ISAIHelper.Load(xmlPath);

                                languages.Add(new LanguageData
                                {
                                    Name = "default",
                                    Values = section_list?.isai_ext?.e?.Select(e => new LanguageValue(e.n, e.d))?.ToArray() ?? new LanguageValue[] { }
                                });
                            }
                        }
                    }

                    // The merged list replaces data.Languages, so later consumers such as log
                    // caching and LoadWorkspace see every gathered language.
                    data.Languages = languages.ToArray();

                    // A copy of the profiles is made, so profiles can be added before the result
                    // is written back to data.Profiles.
                    var profiles = new List<ProfileData>(data.Profiles);

                    //if there is no profile, retrieve a new one from the device and add it
                    if (profiles.Count == 0 && !useDefaultProfile)
                    {
                        // A profile is read from the device only when the data holds none and the
                        // default profile was not requested. A null result adds nothing, which
                        // leaves the MissingProfiles check below to decide.
                        var profile = RetrieveProfile();

                        if (profile != null)
                        {
                            //profile matching logic
                            errorMessage = ProfileMatch(profile, oemInfoAndApplicationInfo.Info);

                            // ProfileMatch returns a non-empty message when the device profile
                            // does not fit the application info. The message is shown and loading
                            // stops.
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                DialogService.ShowMessage(new DialogMessageSettings(errorMessage, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                                this.Close();
                                return;
                            }

                            profiles.Add(profile);
                        }
                    }

                    // Pribero users, and callers that ask for the default profile, get an extra
                    // profile holding all data.Parameters. Its name is empty when
                    // useDefaultProfile is true and "ReservedPriberoProfile" otherwise.
                    if ((this.IsPriberoUser) || useDefaultProfile)
                    {
                        var defaultProfile = new ProfileData(useDefaultProfile ? string.Empty : "ReservedPriberoProfile") { Parameters = data.Parameters };

                        // Only parameters with the Writable attribute that are not ReadOnly
                        // qualify. Each of them gets WriteAccess appended to its attribute array
                        // in the loop below.
                        var writableList = data.Parameters.Where(item => item.Attributes != null && item.Attributes.Contains(ParameterAttributes.Writable) && !item.ReadOnly);
                        foreach (var parameter in defaultProfile.Parameters)
                        {
                            if (writableList.Contains(parameter))
                            {
                                parameter.Attributes = parameter.Attributes.Concat(new[] { ParameterAttributes.WriteAccess }).ToArray();
                            }
                        }
                        profiles.Add(defaultProfile);
                    }

                    // Reached when the data, the device and the default profile path all produced
                    // no profile.
                    if (profiles.Count <= 0)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.MissingProfiles, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    // The final list is written back only after the empty check, so data.Profiles
                    // is non-empty from this point on.
                    data.Profiles = profiles.ToArray();

                    if (!(Channel?.Connected ?? false))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ConnectionLost, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    //load logs if required
                    if (oemInfoAndApplicationInfo?.Layouts?.Any(l => l.Type == CommissioningLayoutType.Logs) ?? false)
                    {
                        // The log stage runs only when the commissioning info includes a Logs
                        // layout. Otherwise progress goes straight from step 2 to step 4.
                        operation.Title = string.Format(CommissioningStrings.LoadWorkspaceTitle, 3, 4);
                        operation.Message = CommissioningStrings.RetrievingDeviceLogs;

                        // A separate token source lets the geolocation lookup be cut short on its
                        // own. The registration also cancels it whenever the outer cts is
                        // cancelled.
                        var timeoutTokenSource = new CancellationTokenSource();
                        var timeoutRegistration = cts.Token.Register(() =>
                        {
                            timeoutTokenSource.Cancel();
                        });
                        // The geolocation lookup starts now and runs while logs are read. Its
                        // result is collected only after a successful log retrieval.
                        var geolocationTask = IoC.Instance.Resolve<IGeolocationService>().TryGetPositionAsync(timeoutTokenSource.Token).GetAwaiter();

                        var rdt = LegacyManager.GetDeviceDateTime(idResponse.SlaveAddress);

                        // The device clock is read from the response frame: ByteCount bytes
                        // starting at offset 3, each byte taken as a char, parsed with
                        // DateTime.Parse. UtcNow is used when the device gives no response.
                        var deviceLogs = new DeviceLogs(oemInfoAndApplicationInfo, rdt == null ? DateTime.UtcNow :
                            DateTime.Parse(rdt != null ? new string(rdt.MessageFrame.Slice(3, rdt.ByteCount).Select(b => (char)b).ToArray()) : null)
                        );

                        string logRetrievalError = null;
                        string stackTrace = null;
                        try
                        {
                            // The callback reads size bytes at offset from the device. A null read
                            // returns LogFileError, and a successful read returns null, which
                            // RetrieveLogs takes as success.
                            logRetrievalError = deviceLogs.RetrieveLogs((uint offset, uint size, out byte[] log) => (log = LegacyManager.ReadLog((int)size, (int)offset, idResponse.SlaveAddress)) == null ? ApplicaStrings.LogFileError : null, true, GetLastManagedTargetLogDate(), operation);
                        }
                        catch (Exception ex)
                        {
                            // The inner exception's message is preferred when one exists. The
                            // stack trace is kept for the shadow error file below.
                            logRetrievalError = (ex.InnerException ?? ex).Message;
                            stackTrace = ex.StackTrace;
                        }

                        //if all good, cancel the token and wait for geolocation to complete
                        if (string.IsNullOrWhiteSpace(logRetrievalError))
                        {
                            // On success the lookup gets at most 3000 ms more before its token is
                            // cancelled. GetResult then blocks until the position or the
                            // cancellation arrives.
                            timeoutTokenSource.CancelAfter(3000);
                            if (deviceLogs != null)
                            {
                                deviceLogs.Geolocation = geolocationTask.GetResult();
                                // The logs are cached with a null path, then stored in the local
                                // periodic cache, together with the geolocation just attached.
                                deviceLogs.CacheCloudLogsInfo(oemInfoAndApplicationInfo, data.Languages, null, deviceUUIDPribero, BleDeviceName);
                                StorePeriodicLogsOnLocalCache(oemInfoAndApplicationInfo, deviceLogs, deviceUUIDPribero);
                            }
                        }
                        //if there is a problem whether of connection or other, cancel the operation and don't wait for geolocation
                        else
                        {
                            // On failure the geolocation token is cancelled at once, and its
                            // result is never read.
                            timeoutTokenSource.Cancel();
                        }

                        //cache the logs into shadow path
                        if (!string.IsNullOrWhiteSpace(RendareltionSettings.LegacyShadowLogsPath))
                        {
                            // A non-null error is written to a file named from the local time and
                            // serial number, for example
                            // "2024-01-05-14_30_00_0000000000001A2B_LogsErrors.txt". The file
                            // holds the message, a blank line and the stack trace.
                            if (logRetrievalError != null)
                            {
                                //store the peripheral inner exception for debug, if any
                                var errorLogFile = PathUtils.Combine(CommissioningConstants.ApplicationDataDir, RendareltionSettings.LegacyShadowLogsPath, $"{DateTime.Now.ToString("yyyy-MM-dd-HH_mm_ss")}_{DeviceInfo.SerialNumber}_LogsErrors.txt");
                                if (File.Exists(errorLogFile)) { File.Delete(errorLogFile); }
                                // Creates the shadow folder if it is missing, so the write that
                                // follows has a target directory.
                                Directory.CreateDirectory(PathUtils.Combine(CommissioningConstants.ApplicationDataDir, RendareltionSettings.LegacyShadowLogsPath));
                                File.WriteAllText(errorLogFile, logRetrievalError + Environment.NewLine + Environment.NewLine + stackTrace);
                            }

                            //store the logs into the shadow path regardless an error is returned
                            deviceLogs.CacheCloudLogsInfo(oemInfoAndApplicationInfo, data.Languages, RendareltionSettings.LegacyShadowLogsPath, deviceUUIDPribero, BleDeviceName);
                        }

                        // The log error is shown but does not stop loading. The workspace still
                        // opens without the logs.
                        if (logRetrievalError != null)
                        {
                            DialogService.ShowMessage(new DialogMessageSettings(logRetrievalError, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));
                        }

                        // The registration is disposed first, so cancelling cts afterwards cannot
                        // call Cancel on the disposed timeout source.
                        timeoutRegistration.Dispose();
                        timeoutTokenSource.Dispose();
                    }

                    if (!(Channel?.Connected ?? false))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ConnectionLost, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }
                    //load the workspace
                    operation.Title = string.Format(CommissioningStrings.LoadWorkspaceTitle, 4, 4);
                    operation.Message = CommissioningStrings.OpeningWorkspace;
                    // When LoadWorkspace reports failure through NotOk, the workspace is closed
                    // before any Modbus state is loaded or watched.
                    if (LoadWorkspace(data).NotOk())
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    // Loads the Modbus command info into the legacy manager. This must happen
                    // before the watches below are created on its ModbusManager.
                    LegacyManager.Load(data.ModbusCommandsInfo, idResponse.SlaveAddress, useDelay);

                    //watch everything in the workspace
                    var alarmCode = data.Layouts.FirstOrDefault(layout => layout.Type == CommissioningLayoutType.Modbus);
                    // A watch is attached only when a parameter is found by name both in the
                    // Modbus layout and in data.Parameters. Other parameters stay unwatched.
                    foreach (var parameter in (this as WorkspaceManagerViewModel).Workspace.Parameters)
                    {
                        var parameterLayout = alarmCode?.GetParameter(parameter.Name);
                        var infoModel = data?.Parameters?.Where(p => p.Name == parameter.Name)?.FirstOrDefault();
                        ParameterInfo parameter2 = infoModel != null ? WorkspaceConverter.ConvertParameter(infoModel) : null;
                        if (parameterLayout != null && parameter2 != null)
                        {
                            // With useDelay, integer parameters get priority value 2 and all
                            // others 30. Without it every watch uses Normal.
                            parameter.Watch = new ModbusWatch(LegacyManager.ModbusManager, parameter2, parameterLayout,
                                useDelay ? (ModbusParameterPriority)(parameter.DataKind == DataKind.Integer ? 2 : 30) : ModbusParameterPriority.Normal)
                            {
                                IsMonitored = true
                            };
                        }
                    }

                    // Subscribed before StartMonitoring below, so the first completed pass cannot
                    // be missed. The check looks for a parameter with Code 2451 whose read value
                    // is Int32 1.
                    LegacyManager.ModbusManager.FirstMonitoringCompleted += delegate
                    {
                        bool hasPasswordExpired = Workspace.Parameters.Any(p => p.Code == 2451 && p.ReadValue is Int32 v && v == 1);
                        FirstMonitoringCompleted = true;

                        // Runs on the main thread because this handler is raised from monitoring.
                        // It may show the PasswordChange dialog, then clears IsRefreshing.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            if (hasPasswordExpired)
                            {
                                this.DialogService.ShowMessage(new DialogMessageSettings(
                                    ApplicaStrings.PasswordExpiredBeforeToStart,
                                    DialogMessageType.PasswordChange));
                            }

                            IsRefreshing = false;
                        });
                    };

                    //select the new profile
                    var profileNames = (this as WorkspaceManagerViewModel).Workspace.Profiles?.Select(p => p.Name)?.ToArray();
                    // Checks the profiles on the loaded workspace itself, since LoadWorkspace may
                    // not carry over every profile from data.
                    if (profileNames == null || profileNames.Length == 0)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.MissingProfiles, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                        this.Close();
                        return;
                    }

                    // SetProfile returns a non-empty string on failure, and the workspace closes
                    // without showing another dialog here.
                    if (!string.IsNullOrEmpty(this.SetProfile(cts.Token)))
                    {
                        this.Close();
                        return;
                    }

                    //finish
                    this.OnLoadCompleted();

                    // Monitoring starts only after load completion is signalled, so
                    // FirstMonitoringCompleted fires on an already loaded workspace.
                    LegacyManager.ModbusManager.StartMonitoring();
                }
                catch (Exception)
                {
                    // Any unexpected exception collapses into the generic UnableToLoadWorkspace
                    // dialog, and the exception itself is discarded.
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Error, ObvaVex.Components.Services.DialogButton.Okay));

                    this.Close();
                }
                finally
                {
                    // Runs on every exit, including success, early returns and boot mode, so the
                    // connection status handler never stays attached after loading.
                    if (this.Channel != null)
                    {
                        this.Channel.ConnectionStatusChanged -= Channel_ConnectionStatusChanged;
                    }
                }
            });
        }
    }
}
