/*
 * Runs a firmware update on the connected device. A .pack file is chosen from the firmware folder
 * or a file browser, and for non-legacy targets its bootloader, firmware and second-component
 * versions are read and shown beside the device's current versions for confirmation. The update
 * service then runs inside a blocking loading operation, after which the connection is closed and
 * the outcome is shown. A static flag blocks re-entry, and each return after the guard clears it
 * again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Rendarel.Resources;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Communication;
using ObvaVex.Targeting;
using ObvaVex.Targeting.Resources;
using ObvaVex.Targeting.Services;
using Rendarel.Services.Contracts;

namespace Rendarel.UI.ViewModels
{
    public class UploadFirmwareViewModel : BaseMobileNavigableViewModel
    {
        /// <summary>
        /// Static, so one update at a time is enforced across all instances.
        /// </summary>
        public static bool alreadyUpdating = false;
        public void FullDownload()
        {
            if (alreadyUpdating) return;
            alreadyUpdating = true;
            // With no live connection, the update stops, and the workspace is closed if the device
            // is in boot mode.
            if (!MobileWorkspace.IsConnectionAlive)
            {
                if (MobileWorkspace?.LegacyManager?.IsInBootMode == true)
                    Disconnect();

                alreadyUpdating = false;
                return;
            }

            string[] files = null;
            if (Directory.Exists(MobileWorkspace.Paths.FirmwareFolder))
                files = Directory.GetFiles(MobileWorkspace.Paths.FirmwareFolder, @"*.pack");
            string file = null;
            if (files != null && files.Length > 0)
            {
                // The folder's file names are offered together with a Browse entry.
                var options = new List<string>(files.Select((s) => Path.GetFileName(s))) { RendarelStrings.Browse };
                string[] messageResult = DialogService.SelectInput(new DialogInputSettings(RendarelStrings.SelectFile, selectedValues: null, predefinedValues: options));
                // A null result means the dialog was cancelled, so the update stops.
                if (messageResult == null)
                {
                    if (MobileWorkspace?.LegacyManager?.IsInBootMode == true)
                        Disconnect();

                    alreadyUpdating = false;
                    return;
                }
                else if (messageResult.Length == 1 && messageResult[0] != RendarelStrings.Browse)
                    file = files.First(f => Path.GetFileName(f) == messageResult[0]);
            }
            else
            {
                // With no .pack files found, a warning is shown first. OK continues to the browse
                // dialog and Cancel ends the update.
                if (DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.PleaseSelectFirmware, DialogMessageType.Warning, DialogButton.OKCancel)) == DialogResult.Cancel)
                {
                    if (MobileWorkspace?.LegacyManager?.IsInBootMode == true)
                        Disconnect();

                    alreadyUpdating = false;
                    return;
                }
            }

            if (file == null)
            {
                // Get file
                var result = DialogService.BrowseFile(new DialogFileSettings(TargetingStrings.Firmware, null, "*.pack"));
                // A cancelled or empty browse result leaves file null, which ends the update
                // below.
                file = result?.FirstOrDefault();
            }


            // File provided?
            if (file == null)
            {
                if (MobileWorkspace?.LegacyManager?.IsInBootMode == true)
                    Disconnect();

                alreadyUpdating = false;
                return;
            }

            // File valid
            List<string> firmComp = new List<string>();
            List<string> iotDeviceComp = new List<string>();
            try
            {
                // For legacy targets the file is not parsed, both lists stay empty, and the
                // confirmation dialog is skipped.
                if (!MobileWorkspace.LegacyTarget)
                {
                    SmartPacket smartPacket = new SmartPacket(File.ReadAllBytes(file));
                    RendareltionInfoPacket rendareltionInfo = smartPacket.TryGetCommissioningInfo();
                    if (smartPacket.ContainsBoot)
                    {
                        // The lists are filled in pairs: iotDeviceComp gets the package's versions
                        // and firmComp the device's, with "----" when the device does not report a
                        // version.
                        string iotBoot = CommMasterTypes.DevVer.Format(smartPacket.TryGetBinaryInfo(SmartPacketBinary.MainBoot).Version);
                        string devBoot = MobileWorkspace.DeviceInfo?.BootloaderVersion ?? "----";
                        iotDeviceComp.Add($"{RendarelStrings.Bootloader}: {iotBoot}");
                        firmComp.Add($"{RendarelStrings.Bootloader}: {devBoot}");
                    }
                    if (smartPacket.ContainsFirmware)
                    {
                        string iotComposed = CommMasterTypes.DevVer.Format(smartPacket.TryGetBinaryInfo(SmartPacketBinary.Firmware).Version);
                        string devComposed = MobileWorkspace.DeviceInfo?.FirmwareVersion ?? "----";
                        iotDeviceComp.Add($"{RendarelStrings.FirmwareA}: {iotComposed}");
                        firmComp.Add($"{RendarelStrings.FirmwareA}: {devComposed}");
                    }
                    if (smartPacket.ContainsRendareltion)
                    {
                        string iotRendareltion = smartPacket.TryGetCommissioningInfo().Info.Version;
                        string devRendareltion = MobileWorkspace.ApplicationInfo?.Version ?? "----";
                        iotDeviceComp.Add($"{RendarelStrings.FirmwareB}: {iotRendareltion}");
                        firmComp.Add($"{RendarelStrings.FirmwareB}: {devRendareltion}");
                    }
                }
            }
            catch
            {
                // Any exception while reading or parsing the file is reported as an invalid update
                // file and ends the update.
                DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.UpdateFileCorruptedOrNotValid, DialogMessageType.Error, DialogButton.OK));
                alreadyUpdating = false;
                return;
            }

            // Confirm
            if (iotDeviceComp.Count == firmComp.Count && iotDeviceComp.Count > 0)
            {
                // The comparison dialog appears only when both lists hold the same, non-zero
                // number of entries, which is always the case once any component was found, since
                // entries are added in pairs.
                bool openDialog = IoC.Instance.Resolve<IDialogOpener>().ShowDialog(firmComp, iotDeviceComp, new MinimalDialogSettings(RendarelStrings.UpdateInfo, DialogButton.OKCancel));

                // Declining shows an aborted message without waiting and stops before anything is
                // sent.
                if (!openDialog)
                {
                    DialogService.ShowMessageAsync(new DialogMessageSettings(RendarelStrings.UpdateAborted, DialogMessageType.Error, DialogButton.OK), 2000);
                    alreadyUpdating = false;
                    return;
                }
            }

            // Update
            string updateError = null;
            LoadingOperation updateOperation = new LoadingOperation(string.Empty, RendarelStrings.Updating, 250, -1) { Cancelable = false, Indeterminate = false };
            LoadingService.ExecuteOperation(updateOperation, () =>
            {
                System.Threading.ManualResetEvent waitHandle = new System.Threading.ManualResetEvent(false);
                // The update service reports completion through a callback carrying an error text,
                // or null on success. The wait handle keeps the loading operation running until
                // that callback fires.
                IoC.Instance.Resolve<Services.Contracts.IUpdateService>().Update(MobileWorkspace, (s) => { updateError = s; waitHandle.Set(); }, file, updateOperation);
                waitHandle.WaitOne();
            });

            // The workspace is closed after every update attempt, whether it succeeded or not.
            Disconnect();
            // The message shows the error text if the update reported one, otherwise the success
            // text.
            DialogService.ShowMessage(new DialogMessageSettings(updateError ?? RendarelStrings.UpdateSuccessfull, DialogMessageType.Error, DialogButton.OK));
            alreadyUpdating = false;
        }

        /// <summary>
        /// Disconnects from the device.
        /// </summary>
        private void Disconnect()
        {
            MobileWorkspace.Close();
        }
    }
}
