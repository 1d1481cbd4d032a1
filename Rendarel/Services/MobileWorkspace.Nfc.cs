/*
 * Loads a commissioning workspace for a device known only through the header read from its NFC
 * tag, and binds the workspace parameters to NFC-backed watches. LoadWorkspace(NFCHeader) blocks
 * on LoadTargetAsync, then requests a tag read, applies a profile and signals completion.
 * LoadTargetAsync builds OEM and device info from the header, resolves the product paths, ensures
 * the workspace package is present, loads the commissioning info and workspace data, assembles the
 * profiles, and opens the workspace. It then creates the watches and starts the NFC data model,
 * and finally checks the project id, version and variable geometry against the header. Every false
 * return inside LoadTargetAsync shows a fatal dialog and calls Close first.
 */
using Rendarel.DataModels;
using Rendarel.DataModels.NFC;
using Rendarel.Modbus;
using Rendarel.NFC;
using Applica.Resources;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Communication;
using ObvaVex.Components.Resources;
using ObvaVex.Components.Services;
using ObvaVex.InternalErrors;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Rendarel.Services
{
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        /// <summary>
        /// Loads the workspace of the device read from its NFC header, reads its values and sets its profile.
        /// </summary>
        /// <returns>True if the workspace has been successfully loaded</returns>
        private bool LoadWorkspace(NFCHeader nfcHeader)
        {
            // Blocks the calling thread on the task's Result. The operation passed here must be
            // non-null, because the task later sets its Title and Message.
            if (!LoadTargetAsync(nfcHeader, new LoadingOperation()).Result)
            {
                return false;
            }
            // Issued only after LoadTargetAsync returned true, so the watches and the NFC data
            // model it sets up are in place when the values arrive.
            NfcManager.ReadRequest(); // the tag's values, while it is still in the field
            // SetProfile reports failure as a non-empty message. In that case the workspace is
            // closed and OnLoadCompleted is not raised.
            if (!string.IsNullOrEmpty(SetProfile()))
            {
                Close();
                return false;
            }
            OnLoadCompleted();
            return true;
        }

        /// <summary>
        /// Loads the workspace into device.
        /// </summary>
        public Task<bool> LoadTargetAsync(NFCHeader nfcHeader, LoadingOperation operation = null)
        {
            // The whole load runs on a thread-pool thread, and every outcome, including
            // exceptions, ends as the task's bool result.
            return Task.Run(() =>
            {
                // Any exception anywhere below is turned into the generic fatal dialog, Close and
                // false by the catch block.
                try
                {
                    //Set online status
                    IsConnectionAlive = false;

                    //Load firmware informations and setup communication
                    TargetOemInfo = new ObvaVex.Communication.CommMasterTypes.OemInfo
                    {
                        MachineCode = nfcHeader.OEMInfoHeader.MachineCode,
                        OV_MachineCode = (nfcHeader.OEMInfoHeader.OvOEMId).IsValid() ? nfcHeader.OEMInfoHeader.OvMachineCode : nfcHeader.OEMInfoHeader.MachineCode,
                        OemField1 = nfcHeader.OEMInfoHeader.OEMField1,
                        OemField2 = nfcHeader.OEMInfoHeader.OEMField2,
                        OemField3 = nfcHeader.OEMInfoHeader.OEMField3,
                        OemId = nfcHeader.OEMInfoHeader.OEMId,
                        OV_OemID = (nfcHeader.OEMInfoHeader.OvOEMId).IsValid() ? nfcHeader.OEMInfoHeader.OvOEMId : nfcHeader.OEMInfoHeader.OEMId,
                        ProductionDate = nfcHeader.OEMInfoHeader.OEMProductionDate.FromDeviceTime()
                    };

                    // X16 renders the serial as 16 upper-case hex digits, zero-padded; for
                    // example, a serial of 0x1A2B becomes "0000000000001A2B".
                    DeviceInfo = new DeviceInfoData
                    {
                        FirmwareVersion = ObvaVex.Communication.CommMasterTypes.DevVer.Format(nfcHeader.DeviceInfoNfcHeader.FirmwareVersion),
                        BootloaderVersion = ObvaVex.Communication.CommMasterTypes.DevVer.Format(nfcHeader.DeviceInfoNfcHeader.BootloaderVersion),
                        SerialNumber = $"{nfcHeader.DeviceInfoNfcHeader.SerialNumber:X16}"
                    };

                    //Setup product path
                    Guid targetProductId = TargetOemInfo.OV_OemID.IsValid() ? TargetOemInfo.OV_OemID : TargetOemInfo.OemId;
                    // The id and the machine code are chosen by the same test, so they always form
                    // a matching pair. If the header's OvOEMId is valid, both come from the Ov
                    // fields. Otherwise OV_OemID already holds OemId and OV_MachineCode holds
                    // MachineCode, so either branch yields the plain OEM pair.
                    string targetMachineCode = TargetOemInfo.OV_OemID.IsValid() ? TargetOemInfo.OV_MachineCode : TargetOemInfo.MachineCode;

                    ProjectVersion = nfcHeader.StoneNfcHeader.ProjectVersion; //must set project version

                    // Paths and PersonalPaths are keyed identically. ProjectVersion has to be
                    // assigned before this point because it is one of the keys.
                    Paths.SetProductPath(targetProductId, nfcHeader.StoneNfcHeader.ProjectGuid, ProjectVersion, targetMachineCode);
                    PersonalPaths.SetProductPath(targetProductId, nfcHeader.StoneNfcHeader.ProjectGuid, ProjectVersion, targetMachineCode);

                    // A non-empty return is only shown as an error and loading continues. A
                    // package that is really missing surfaces below, when no .stc file is found.
                    string message = WorkspacePackageProvider
                    .EnsureWorkspacePackage(Paths, operation, false, GetDeviceIdiom(), GetCategoryTargetToDownload(), GetCategoriesToDownload(), GetLanguagesToDownload(), GetEnvironment(), GetTenant(), GetToken());
                    if (!string.IsNullOrEmpty(message))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(message, ComponentsStrings.Error, DialogMessageType.Error, DialogButton.Ok));
                    }

                    //ProductManifest
                    ProductManifest = ObvaVex.Commissioning.DataModels.ProductManifest.Load(Paths.ManifestFilePath);

                    //Load workspace
                    CommissioningInfo info = null;
                    // Only one *.stc file is read. If several exist, whichever Directory.GetFiles
                    // lists first is used.
                    if (System.IO.Directory.Exists(Paths.MemoryLayoutFolder))
                    {
                        string infofile = System.IO.Directory.GetFiles(Paths.MemoryLayoutFolder, "*.stc").FirstOrDefault();
                        if (infofile != null)
                        {
                            info = CommissioningInfo.Load(infofile);
                        }
                    }

                    //Still not found, product folder not available, or doesn't contains a valid app folder
                    if (info == null)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Fatal, DialogButton.Ok));
                        Close();
                        return false;
                    }

                    // A null result means the package contents could not be obtained, which is
                    // reported as a failed download.
                    WorkspaceData data = TryGetWorkspaceData(info);
                    if (data == null)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.DownloadFailed, DialogMessageType.Fatal, DialogButton.Ok));
                        Close();
                        return false;
                    }

                    ApplicationInfo = info.Info;
                    // The package profiles are copied into a list so that fallback and admin
                    // profiles can be appended before the result is written back to data.Profiles.
                    List<ProfileData> packageProfiles = new List<ProfileData>(data.Profiles);
                    // The default profile from the app folder is used only when the package has no
                    // profiles. ProfileMatch returns a message when it does not fit info.Info,
                    // which aborts the load. A null profile is simply skipped and is caught by the
                    // empty check further down.
                    if (packageProfiles.Count <= 0)
                    {
                        //Retrieve the default profile from app folder
                        ProfileData profile = RetrieveProfile();
                        if (profile != null)
                        {
                            message = ProfileMatch(profile, info.Info);
                            if (!string.IsNullOrEmpty(message))
                            {
                                DialogService.ShowMessage(new DialogMessageSettings(message, DialogMessageType.Fatal, DialogButton.Ok));
                                Close();
                                return false;
                            }
                            packageProfiles.Add(profile);
                        }
                    }

                    // Privileged users get an extra profile that covers all parameters. Entries
                    // that carry AdvPriberoUser and are not read-only get Protected_MVadUserL1
                    // appended, so an entry with [AdvPriberoUser] ends up with [AdvPriberoUser,
                    // Protected_MVadUserL1]. adminParameters is a deferred query that is
                    // re-evaluated on each Contains call, and the appended attribute leaves its
                    // filter result unchanged.
                    if (IsPriberoUser)
                    {
                        ProfileData adminProfile = new ProfileData("ReservedPriberoProfile");
                        adminProfile.Parameters = data.Parameters;
                        var adminParameters = data.Parameters.Where(item => item.Attributes != null && item.Attributes.Contains(ParameterAttributes.AdvPriberoUser) && !item.ReadOnly);
                        foreach (var param in adminProfile.Parameters)
                        {
                            if (adminParameters.Contains(param))
                            {
                                param.Attributes = param.Attributes.Concat(new ParameterAttributes[] { ParameterAttributes.Protected_MVadUserL1 }).ToArray();
                            }
                        }

                        packageProfiles.Add(adminProfile);
                    }

                    // The list can only be empty here if the package had no profiles, no matching
                    // default profile was found, and the user is not privileged.
                    if (packageProfiles.Count <= 0)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.MissingProfiles, DialogMessageType.Fatal, DialogButton.Ok));
                        Close();
                        return false;
                    }

                    data.Profiles = packageProfiles.ToArray();
                    // The title shows the second of two loading steps.
                    operation.Title = string.Format(ObvaVex.Commissioning.Resources.CommissioningStrings.LoadWorkspaceTitle, 2, 2);
                    operation.Message = CommissioningStrings.OpeningWorkspace;
                    // The WorkspaceData overload opens the assembled workspace, and a NotOk result
                    // aborts the load.
                    if (LoadWorkspace(data).NotOk())
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Fatal, DialogButton.Ok));
                        Close();
                        return false;
                    }

                    // The Variables layout supplies the watch layout, the data size and the CRC
                    // that is later compared with the header. If the workspace has no such layout,
                    // s is null, the next line throws, and the load ends in the catch block.
                    CommissioningLayoutInfo s = Workspace.Layouts.FirstOrDefault(l => l.Type == CommissioningLayoutType.Variables);
                    uint geometry = s.Crc;
                    foreach (Parameter p in Workspace.Parameters)
                    {
                        // Only parameters that appear in the Variables layout get an NFCWatch; any
                        // other parameter keeps its current Watch.
                        ParameterLayoutInfo v = s.GetParameter(p.Name);
                        if (v != null)
                        {
                            //Create the watch instance from workspace parameter
                            p.Watch = new NFCWatch(NfcManager, p.Data.ConvertParameter(), v) { IsMonitored = true };
                        }
                    }

                    //setup loading utilities progress
                    EventHandler onFirstMonitoringCompleted = null;
                    // The handler variable is declared first so the lambda can unsubscribe itself,
                    // which makes it fire once. It is attached before SetNfcDataModel starts the
                    // NFC operations so that the first completion cannot be missed.
                    onFirstMonitoringCompleted = (sender, eventArgs) =>
                    {
                        FirstMonitoringCompleted = true;
                        NfcManager.FirstMonitoringCompleted -= onFirstMonitoringCompleted;
                    };
                    NfcManager.FirstMonitoringCompleted += onFirstMonitoringCompleted;

                    //By defining the data model, the NFC reading and writing operation is started
                    NfcManager.SetNfcDataModel(s.Size, Workspace.Info, TargetOemInfo, nfcHeader.DeviceInfoNfcHeader.SerialNumber);

                    //Validations
                    if (Workspace.Info.Guid != nfcHeader.StoneNfcHeader.ProjectGuid)
                    {
                        // The workspace must belong to the same project GUID that the tag reports.
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ProjectIDMatchError, DialogMessageType.Fatal, DialogButton.Ok));
                        Close();
                        return false;
                    }
                    // The loaded version must equal the ProjectVersion that was taken from the
                    // header and used to build the product paths.
                    if (!Workspace.Info.Version.Equals(nfcHeader.StoneNfcHeader.ProjectVersion))
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ProjectVersionMatchError, DialogMessageType.Fatal, DialogButton.Ok));
                        Close();
                        return false;
                    }
                    // The Variables layout CRC must equal the header's VariablesGeometry, so the
                    // tag's variable memory matches the layout the watches read.
                    if (geometry != nfcHeader.StoneNfcHeader.VariablesGeometry)
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.GeometryMatchError, DialogMessageType.Fatal, DialogButton.Ok));
                        Close();
                        return false;
                    }

                    return true;
                }
                catch (Exception)
                {
                    // The exception itself is discarded, and every unexpected failure shows the
                    // same UnableToLoadWorkspace message.
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Fatal, DialogButton.Ok));
                    Close();
                    return false;
                }
            });
        }
    }
}
