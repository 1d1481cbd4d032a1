/*
 * Builds commissioning info for the mobile workspace from ISAI XML or 2CF device files, manages
 * configuration files on disk, filters parameters by search text and reacts to connection, NFC and
 * Modbus events. Both loaders check that the layout CRC in the Applica optional section matches
 * the file before any parameter is built; on a mismatch or a missing layout they show an error
 * dialog and return null, and the 2CF loader also closes the workspace. Saving a cloud or clone
 * configuration runs in a fixed order: AddConfiguration creates and activates the new
 * configuration, CopyValuesToConfiguration fills it from the active profile, and
 * SaveLocalConfiguration exports it through Workspace into the personal configurations folder.
 * IsConnectionAlive is set by the channel status handler and read by MatchApp, and
 * LastModbusWriteExecutedTime links each Modbus write to a delayed keep-alive request.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Rendarel.Legacy;
using Applica.Resources;
using Rendarel.Modbus;
using Rendarel.Services.Contracts;
using Pribero.Compiler.DataModel;
using Pribero.Compiler.Helpers;
using ObvaVex.CloudServices;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices;
using ObvaVex.Components.Services;
using ObvaVex.Modbus.IO;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Utils;
using File2CFHelper.HighLevel;

namespace Rendarel.Services
{
    public partial class MobileWorkspace : WorkspaceDesignerViewModel
    {
        #region Static Methods
        /// <summary>
        /// With an Applica section, parameters come from the first Modbus slave line item and are
        /// checked against its CRC. Without one, they come from the isai_main items, and the layout
        /// holds only parameter names, with no type or addresses.
        /// </summary>
        private CommissioningInfo LoadCommissioningInfoFromIsaiXml(string xmlFile,
            ApplicaOptionalSection applicaOptionalSection)
        {
            var sectionList = ISAIHelper.Load(xmlFile);
            if (applicaOptionalSection != null)
            {

                // Takes the first item of the Modbus slave line type; if Items is null or holds no
                // such item, modbusData is null and loading stops with an error.
                var modbusData = sectionList.isai_line.Items?.FirstOrDefault(e => e is ISAI_ModbusSlaveLineFileItemT) as ISAI_ModbusSlaveLineFileItemT;
                if(modbusData == null)
                {
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Error, DialogButton.Yes));
                    return null;
                }

                // LayoutCRC bytes become two-digit uppercase hex joined with no separator, e.g.
                // {0x1A, 0x0B} gives "1A0B"; the comparison ignores case, so a file value of
                // "1a0b" also matches.
                if (!string.Equals(modbusData.crc, 
                    String.Join("", applicaOptionalSection.LayoutCRC.Select(b => $"{b:X2}")),
                    StringComparison.InvariantCultureIgnoreCase))
                {
                    DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.MemoryLayoutMismatch, DialogMessageType.Error, DialogButton.Yes));
                    return null;
                }
                

                var result = new CommissioningInfo
                {
                    Info = new ApplicationInfo
                    {
                        Name = sectionList.swName,
                        Version = sectionList.swVers
                    },
                    Layouts = new[]
                    {
                        new CommissioningLayoutInfo
                        {
                            // Only the first dev entry's p list is read. PlainAddress drops the
                            // first two characters of addr and parses the rest as hex, e.g.
                            // "0x00FF" gives 255. IsArray is true only when rows is above 1, and
                            // both limits are fixed at 0.
                            Type = CommissioningLayoutType.Registers,
                            Parameters = modbusData?.dev?.FirstOrDefault()?.p?.Select(p => new ParameterLayoutInfo
                                {
                                    Name = p.name,
                                    PlainAddress = int.Parse(p.addr.Substring(2), NumberStyles.HexNumber),
                                    Offset = p.offset,
                                    NumElements = p.rows,
                                    DataType = ISAIHelper.ConvertDataType(p.type),
                                    IsArray = p.rows > 1,
                                    ValueFactor = p.factor,
                                    ValueOffset = p.offset,
                                    MinLimit = 0,
                                    MaxLimit = 0
                                })
                                .ToArray() ??
                                   new ParameterLayoutInfo[0],
                            Name = "Parameters"
                        }
                    },
                    Parameters = modbusData?.dev?.FirstOrDefault()?.p?.Select(p => new ParameterInfo
                        {
                            Name = p.name
                        })
                        .ToArray() ??
                           new ParameterInfo[0]
                };

                var res = result;
                // Keeps the first entry for each name and drops later ones, e.g. two entries named
                // "SetP" leave only the first. Both arrays come from the same p list in the same
                // order, so after deduplication they still list the same names in step.
                res.Layouts[0].Parameters = res.Layouts[0].Parameters.GroupBy(p => p.Name).Select(g => g.First())
                    .ToArray();
                res.Parameters = res.Parameters.GroupBy(p => p.Name).Select(g => g.First()).ToArray();

                return result;
            }

            // Each isai_main item goes through CreateParameterInfo; a null Items list yields an
            // empty parameter set instead of failing.
            var info = new CommissioningInfo
            {
                Info = new ApplicationInfo
                {
                    Name = sectionList.swName,
                    Version = sectionList.swVers
                },
                Parameters = sectionList.isai_main.Items?.Select(p => CreateParameterInfo(sectionList, p))
                    .ToArray() ??
                             new ParameterInfo[0]
            };
            info.Parameters = info.Parameters.GroupBy(p => p.Name).Select(g => g.First()).ToArray();
            // Built after deduplication, so the layout holds exactly one name-only entry for each
            // remaining parameter.
            info.Layouts = new[]
            {
                new CommissioningLayoutInfo
                {
                    Name = "Parameters",
                    Parameters = info.Parameters.Select(p => new ParameterLayoutInfo { Name = p.Name }).ToArray()
                }
            };
            return info;
        }

        /// <summary>
        /// Unlike the ISAI loader, this path reads applicaOptionalSection and pcoOptionalSection
        /// without a null check, so both must be supplied. Error paths close the workspace before
        /// returning null.
        /// </summary>
        private CommissioningInfo LoadCommissioningInfoFrom2CF(string file2cf, ApplicaOptionalSection applicaOptionalSection, PcoOptionalSection pcoOptionalSection)
        {
            var cf = new File2CF();
            cf.Load(file2cf);

            // The layout ID from the Applica section must be a key in the file's SVPorts, or there
            // is no layout to check the CRC against.
            if(!cf.SVPorts.ContainsKey(applicaOptionalSection.LayoutID))
            {
                DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.UnableToLoadWorkspace, DialogMessageType.Error, DialogButton.Yes));
                Close();
                return null;
            }

            var currentLayout = cf.SVPorts[applicaOptionalSection.LayoutID];
            if (!string.Equals(currentLayout.Crc, 
                String.Join("", applicaOptionalSection.LayoutCRC.Select(b => $"{b:X2}")),
                StringComparison.InvariantCultureIgnoreCase))
            {
                DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.MemoryLayoutMismatch, DialogMessageType.Error, DialogButton.Yes));
                Close();
                return null;
            }

            // Application name and version come from the device hardware type and firmware
            // version, not from a software name.
            var result = new CommissioningInfo
            {
                Info = new ApplicationInfo
                {
                    Name = cf.Device.HWType,
                    Version = cf.Device.FWVer
                },
                Layouts = new[]
                {
                    new CommissioningLayoutInfo
                    {
                        // Layout entries and parameter infos are both built from the same
                        // Variables values in the same order. The protocol kind and supervisor
                        // extension of the PCO section shape each layout entry. Duplicate names
                        // are not removed here.
                        Type = CommissioningLayoutType.Registers,
                        Parameters = currentLayout.Variables.Select(p => CreateLayoutInfo(p.Value, pcoOptionalSection.ProtocolKind, pcoOptionalSection.SupervisorExtension))
                            ?.ToArray() ?? new ParameterLayoutInfo[0],
                        Name = "Parameters"
                    }
                },
                Parameters = currentLayout.Variables.Select(p => CreateParameterInfo(p.Value))
                    ?.ToArray() ?? new ParameterInfo[0]
            };

            return result;
        }
        /// <summary>
        /// Opens a mail draft only when at least one attachment is given. A null subject or
        /// recipient list becomes an empty value, and the body is always empty.
        /// </summary>
        private void SendAttachmentsViaMail(string subject, IEnumerable<string> attachments, string[] to = null, string[] cc = null, string[] bcc = null)
        {
            if (attachments != null && attachments.Count() > 0)
            {
                ObvaVex.IoC.Instance.Resolve<IMailSender>().ShowDraft(subject ?? string.Empty, string.Empty, false, to ?? new string[] {}, cc ?? new string[] {}, bcc ?? new string[] {}, attachments);
            }
        }

        


        #endregion

        /// <summary>
        /// Applies the base filter first, then keeps only parameters that match the current search
        /// text.
        /// </summary>
        protected override IEnumerable<Parameter> FilterVisibleParameters(IEnumerable<Parameter> parameters) => base.FilterVisibleParameters(parameters).Where(ShowParameter);

        /// <summary>
        /// Matches case-insensitively on name, description or any tag name, and returns on the
        /// first hit. An empty SearchText matches every parameter, because IndexOf with an empty
        /// string returns 0.
        /// </summary>
        protected bool ShowParameter(Parameter parameter)
        {
            // Match name
            if (parameter.Name.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            // Match description
            if (!string.IsNullOrWhiteSpace(parameter.Description) && parameter.Description.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return true;
            }

            // Match tags
            if((parameter.Tags.Any(tag => tag.Name.IndexOf(SearchText, StringComparison.OrdinalIgnoreCase) >= 0)))
            {
                return true;
            }

            return false;
        }

        

        #region Events

        /// <summary>
        /// A Modbus exception response sets the high bit of the function code, so values of 128
        /// (0x80) and up are exceptions, e.g. 0x83 is shown as "0x83". The connection-lost message
        /// and Close follow in either case.
        /// </summary>
        private void LegacyMaster_OnConnectionLost(object sender, ModbusManager.ModbusExceptionEventArgs e)
        {
            if(e.Response != null && e.Response.FunctionCode >= 128)
            {
                // Show the Modbus error code
                DialogService.ShowMessage(new DialogMessageSettings($"{ApplicaStrings.ErrorModbusCode} 0x{e.Response.FunctionCode:X2}", DialogMessageType.Error, DialogButton.Yes));
            }

            DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ConnectionLost, DialogMessageType.Error, DialogButton.Yes));
            Close();
        }

        private void HttpManager_ConnectionLost(object sender, EventArgs eventArgs)
        {
            DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ConnectionLost, DialogMessageType.Error, DialogButton.Yes));
            Close();
        }

        /// <summary>
        /// MatchApp reads this flag, so firmware comparison is skipped while the channel reports no
        /// connection.
        /// </summary>
        private void Channel_ConnectionStatusChanged(object sender, bool connected)
        {
            IsConnectionAlive = connected;
        }

        private void Master_OnConnectionLost(object sender, EventArgs e)
        {
            DialogService.ShowMessage(new DialogMessageSettings(ApplicaStrings.ConnectionLost, DialogMessageType.Error, DialogButton.Yes));
            Close();
        }

        public void NfcService_NfcWriteCompleted(object sender, EventArgs e)
        {
            DialogService.ShowMessageAsync(new DialogMessageSettings(ApplicaStrings.WriteCompleted, null, DialogMessageType.Info, DialogButton.Yes), 2000);
        }

        public void NfcService_NfcReadDataCompleted(object sender, byte[] e)
        {
            DialogService.ShowMessageAsync(new DialogMessageSettings(ApplicaStrings.ReadCompleted, null, DialogMessageType.Info, DialogButton.Yes), 2000);
        }

        /// <summary>
        /// Each write refreshes the timestamp. For a Modbus transport with keep-alive on, a check
        /// runs 3000 ms later and sends Report Slave ID only if no other write came in meanwhile.
        /// E.g. writes at 0 s and 1 s: the check at 3 s sees 2 s elapsed and does nothing, while
        /// the check at 4 s sees 3 s and sends.
        /// </summary>
        public void Transport_WriteExecuted(object sender, ModbusWriteEventArgs e)
        {
            LastModbusWriteExecutedTime = DateTime.Now;
            int delay = 3000;

            if (sender is ModbusTransport && IsKeepAliveActive)
            {
                TaskUtils.DoActionDelayed(delay, () =>
                {
                    if ((DateTime.Now - LastModbusWriteExecutedTime).TotalMilliseconds >= delay)
                    {
                        LegacyManager?.GetReportSlaveID(e.Message.SlaveAddress);
                    }
                }, nameof(Transport_WriteExecuted));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Legacy targets compare only the application versions. Other targets compare bootloader
        /// and both firmware versions, and only while connected and when ConfigurationManager
        /// reports a binary download is needed. Any collected difference is shown side by side with
        /// the imported values, and the method returns false.
        /// </summary>
        private bool MatchApp(Configuration configuration)
        {
            var actual = new List<string>();
            var imported = new List<string>();

            if (LegacyTarget)
            {
                if (!ConfigurationManager.MatchApp(configuration.Info, ApplicationInfo))
                {
                    actual.Add(ApplicationInfo.Version);
                    imported.Add(configuration.Info.Version);
                }
            }
            else
            {
                // Compare version numbers
                if (IsConnectionAlive && ConfigurationManager.NeedBinaryDownload(configuration.Info, ApplicationInfo, DeviceInfo))
                {
                    actual.AddRange(new List<string>
                    {
                        ApplicaStrings.Bootloader + ": " + DeviceInfo.BootloaderVersion,
                        ApplicaStrings.FirmwareA + ": " + DeviceInfo.FirmwareVersion,
                        ApplicaStrings.FirmwareB + ": " + ApplicationInfo.Version
                    });
                    imported.AddRange(new List<string>
                    {
                        ApplicaStrings.Bootloader + ": " + configuration.Info.BootloaderVersion,
                        ApplicaStrings.FirmwareA + ": " + configuration.Info.FirmwareVersion,
                        ApplicaStrings.FirmwareB + ": " + configuration.Info.Version
                    });
                }
            }

            // Show mismatching version
            if (actual.Count > 0)
            {
                ObvaVex.IoC.Instance.Resolve<IDialogOpener>().ShowDialog(actual, imported, new MinimalDialogSettings(ApplicaStrings.CloneMismatchingVersion, DialogButton.Yes));
                return false;
            }

            return true;
        }
        
        public Configuration LoadConfiguration(string configurationFilePath)
        {
            // A null result from SecuredData gives null; otherwise the data is wrapped in a
            // Configuration bound to the current Workspace.
            var data = SecuredData<ConfigurationData>.Load(configurationFilePath);
            return data != null ? new Configuration(data, Workspace) : null;
        }

        /// <summary>
        /// Searches the shared configurations folder and every direct subfolder of the personal
        /// product path, each recursively, for both file kinds. Folders that do not exist are
        /// skipped. For each root, .stconfiguration files come before .stclone files.
        /// </summary>
        public IEnumerable<string> GetAllConfigurations()
        {
            var configurations = new List<string>();

            var paths = new List<string> {};
            if (Directory.Exists(Paths.ConfigurationsFolder))
            {
                paths.Add(Paths.ConfigurationsFolder);
            }

            if (Directory.Exists(PersonalPaths.ProductPath))
            {
                paths.AddRange(Directory.GetDirectories(PersonalPaths.ProductPath));
            }

            foreach(var path in paths)
            {
                var files = new List<string>();
                files.AddRange(Directory.GetFiles(path, $"*.stconfiguration", SearchOption.AllDirectories));
                files.AddRange(Directory.GetFiles(path, $"*.stclone", SearchOption.AllDirectories));

                configurations.AddRange(files);
            }
            

            return configurations;
        }

        public string SaveLocalConfiguration(Configuration configuration)
        {
            // Null and the NoConfiguration sentinel are never written; both return null, which
            // callers read as a failed or cancelled save.
            if (configuration == null || configuration == WorkspaceManagerViewModel.NoConfiguration)
            {
                return null;
            }

            // Only clone configurations get the .stclone extension; every other type, including
            // Cloud, is saved as .stconfiguration.
            var configurationFile = PathUtils.Combine(PersonalPaths.ConfigurationsFolder, configuration.Name + (configuration.Type == ConfigurationType.Clone ? ".stclone" : ".stconfiguration"));
            if (!Directory.Exists(PersonalPaths.ConfigurationsFolder))
            {
                Directory.CreateDirectory(PersonalPaths.ConfigurationsFolder);
            }

            var data = Workspace.ExportConfiguration(configuration);
            // Only the write is guarded: any exception while saving returns null. Exceptions from
            // ExportConfiguration are not caught here.
            try
            {
                data.Save(configurationFile, true);
            }
            catch
            {
                return null;
            }
            
            return configurationFile;
        }

        /// <summary>
        /// Checks the .stconfiguration name because a Cloud configuration is saved with that
        /// extension. Answering No to the replace prompt leaves the existing file untouched, and
        /// nothing is created.
        /// </summary>
        public void SaveCloudConfigurationRequest(string configurationName)
        {
            var configurationFile = configurationName + ".stconfiguration";
            if (File.Exists(PathUtils.Combine(PersonalPaths.ConfigurationsFolder, configurationFile)))
            {
                if (DialogService.ShowMessage(new DialogMessageSettings(
                        string.Format(ApplicaStrings.LocalConfigurationAlreadyExist, CommissioningStrings.Configuration.ToLower(),configurationName) + Environment.NewLine + ApplicaStrings.ReplaceRequest,
                        null, DialogMessageType.Question,
                        DialogButton.YesNo)) ==
                    DialogResult.No)
                {
                    return;
                }
            }

            var operation = new LoadingOperation(ApplicaStrings.Saving, null, 0, -1);
            // AddConfiguration must come first, because it makes the new configuration active. The
            // copy and the save both act on ActiveConfiguration.
            LoadingService.ExecuteOperationAsync(operation, () =>
            {
                AddConfiguration(configurationName, Enumerable.Empty<ParameterData>(), null, ConfigurationType.Cloud);
                CopyValuesToConfiguration(ActiveProfile.Parameters);
                
                var savePath = SaveLocalConfiguration(ActiveConfiguration);

                DialogService.ShowMessageAsync(new DialogMessageSettings(string.IsNullOrWhiteSpace(savePath) ? ApplicaStrings.SavingFailed : ApplicaStrings.Saved, null, DialogMessageType.Info, DialogButton.Yes), 2000);
            });
        }

        /// <summary>
        /// Runs synchronously, unlike the cloud save, and sets the clone's boot and firmware
        /// information before the parameter values are copied.
        /// </summary>
        public void SaveCloneConfiguration(String path)
        {
            AddConfiguration(path, Enumerable.Empty<ParameterData>(), null, ConfigurationType.Clone);
            UpdateClonedConfigurationBootAndFirmware(ActiveConfiguration);
            CopyValuesToConfiguration(ActiveProfile.Parameters);

            var savePath = SaveLocalConfiguration(ActiveConfiguration);
            // If the active configuration is still the NoConfiguration sentinel,
            // SaveLocalConfiguration returned null without writing. That case is treated as a
            // cancel, so no result message is shown.
            if (ActiveConfiguration == WorkspaceManagerViewModel.NoConfiguration)
            {
                // Cancelled
                return;
            }

            DialogService.ShowMessageAsync(new DialogMessageSettings(string.IsNullOrWhiteSpace(savePath) ? ApplicaStrings.SavingFailed : ApplicaStrings.Saved, null, DialogMessageType.Info, DialogButton.Yes), 2000);
        }

        /// <summary>
        /// Any exception gives false. File.Delete does not throw for a missing file in an existing
        /// folder, so that case returns true.
        /// </summary>
        public bool DeleteLocalConfiguration(string localConfigurationFilePath)
        {
            try
            {
                File.Delete(localConfigurationFilePath);
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Stores the raw value union on the parameter first, then refreshes its watch value so the
        /// display reflects the applied value.
        /// </summary>
        private void ConfigurationManager_ApplyingValue(object sender, ConfigurationManager.ApplyingValueEventArgs e)
        {
            // Save on parameter
            e.Parameter.ValueUnion = e.ValueUnion;
            e.Parameter.UpdateWatchValue();
        }

        #endregion

    }
}
