/*
 * Registers the current device with the Armilla service, or updates its name and plant when the
 * service already knows it. The constructor starts InitializeOptions, which first shows
 * placeholder name and plant options and then asks the service whether the device exists. Only if
 * it does are the button switched to Update, the plant list and current plant loaded, and the
 * options rebuilt with a selectable plant. Next runs RegisterOrUpdate, which repeats the existence
 * check: on NotFound it posts a new device, and on OK it patches the name and posts the plant. A
 * shared executingOption flag makes Next and plant selection ignore taps while either one is
 * running.
 */
using Rendarel.Armilla;
using Rendarel.Resources;
using Rendarel.Utils;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Resources;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Windows.Input;

namespace Rendarel.UI.ViewModels
{
    public class RegisterDeviceViewModel : BaseMobileNavigableViewModel
    {
        #region Fields
        /// <summary>
        /// Keys that RegisterOrUpdate uses to find the name and plant options in Options.
        /// </summary>
        private const string NAME_KEY = "name";
        private const string PLANT_KEY = "plant";
        /// <summary>
        /// Shown when no plant is set; RegisterOrUpdate sends it to the service as an empty plant
        /// code.
        /// </summary>
        private const string NO_PLANT = "-----";
        /// <summary>
        /// Set by ExecuteNext and ExecuteSelectPant before they start and cleared in their finally
        /// blocks, so a second tap while one of them runs is ignored.
        /// </summary>
        private bool executingOption;
        private IRegistryService registryService;
        /// <summary>
        /// Starts as the register label and is switched to Update once the service reports that the
        /// device exists.
        /// </summary>
        private string buttonText = RendarelStrings.RegisterDevice;
        private DelegateCommand nextCommand;
        #endregion

        #region Properties.Interface
        /// <summary>
        /// Gets the Registry Service.
        /// </summary>
        /// <value>The Registry Service.</value>
        protected IRegistryService RegistryService
        {
            // Resolved from the IoC container on first use and cached.
            get { return this.registryService ?? (this.registryService = ObvaVex.IoC.Instance.Resolve<IRegistryService>()); }
        }

        /// <summary>Gets or sets the name of the button.</summary>
        /// <value>The name of the button.</value>
        public string ButtonText
        {
            get { return this.buttonText; }
            set { this.SetProperty(ref this.buttonText, value); }
        }

        /// <summary>Gets the options.</summary>
        /// <value>The options.</value>
        public IList<OptionAdapter> Options { get; }

        /// <summary>
        /// Gets or sets the plants
        /// </summary>
        /// <value>
        /// An array with all customer plants.
        /// </value>
        public Plant[] Plants { get; set; }

        /// <summary>
        /// Gets the next command.
        /// </summary>
        /// <value>The next command.</value>
        public ICommand Next => nextCommand ?? (nextCommand = new DelegateCommand(this.ExecuteNext));
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="RegisterDeviceViewModel"/> class.
        /// </summary>
        public RegisterDeviceViewModel()
        {
            PageTitle = RendarelStrings.DeviceInfo;
            // An observable collection, so the view follows the Clear and Add calls made by
            // InitializeOptions.
            Options = new ObservableCollection<OptionAdapter>();
            // The asynchronous load starts from the constructor; Options is populated later on the
            // UI thread.
            InitializeOptions();
        }
        #endregion

        #region Methods
        /// <summary>Initializes the options.</summary>
        private void InitializeOptions()
        {
            var operation = new LoadingOperation(null, RendarelStrings.InitializingParameters);
            LoadingService.ExecuteOperationAsync(operation, () =>
            {
                // The tenant is read from the ContentTenant registry value, with null passed as
                // the fallback, and is used only for the plant list request.
                RegistryService.TryGetValue("ContentTenant", out string tenant, null);

                string token = MobileWorkspace.GetToken();

                // Placeholder options appear before any network call. The plant option has no
                // click handler yet, so it cannot be changed until the device is known.
                DispatcherService.ExecuteOnUiThread(
                    () =>
                    {
                        Options.Add(new OptionAdapter(
                                key: NAME_KEY,
                                name: RendarelStrings.DeviceName,
                                value: MobileWorkspace?.BleDeviceName ?? string.Empty));

                        Options.Add(new OptionAdapter(
                            key: PLANT_KEY,
                            name: RendarelStrings.Plant,
                            value: NO_PLANT));
                    });

                // The serial number string is parsed as hexadecimal, so "1A" gives 26; a string
                // that is not hex makes Convert throw.
                ulong serialNumber = Convert.ToUInt64(MobileWorkspace.DeviceInfo.SerialNumber, 16);
                // Blocks on the HEAD request. Any status other than OK returns early, leaving the
                // placeholders, the register label and a plant option that cannot be selected.
                using (var deviceHeadResponse = ArmillaAPI.HeadDevice(serialNumber).Result)
                {
                    if (deviceHeadResponse.StatusCode == HttpStatusCode.OK)
                    {
                        ButtonText = RendarelStrings.Update;
                    }
                    else
                    {
                        return;
                    }
                }

                // If this request fails, Plants keeps its previous value; when that is null, the
                // plant picker offers only the placeholder.
                using (var plantResponse = ArmillaAPI.GetPlants(token, tenant).Result)
                {
                    if (plantResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var resultJson = plantResponse.Content.ReadAsStringAsync().Result;
                        Plants = JsonConvert.DeserializeObject<CustomResponse<Plant>>(resultJson).Resources;
                    }
                }

                // The default when the device has no plant or the request fails.
                string plant = NO_PLANT;
                using (var getDevicePlantResponse = ArmillaAPI.GetDevicePlant(token, serialNumber).Result)
                {
                    if (getDevicePlantResponse.StatusCode == HttpStatusCode.OK)
                    {
                        var resultJson = getDevicePlantResponse.Content.ReadAsStringAsync().Result;
                        // Takes the first plant's Code; an empty array or a null code keeps the
                        // placeholder.
                        plant = JsonConvert.DeserializeObject<SimplePlant[]>(resultJson).FirstOrDefault()?.Code ?? NO_PLANT;
                    }
                }

                DispatcherService.ExecuteOnUiThread(
                    () =>
                    {
                        // Cleared and rebuilt rather than edited, so the plant option is recreated
                        // with ExecuteSelectPant as its click handler.
                        Options.Clear();

                        Options.Add(new OptionAdapter(
                            key: NAME_KEY,
                            name: RendarelStrings.DeviceName,
                            value: MobileWorkspace?.BleDeviceName ?? string.Empty));

                        Options.Add(new OptionAdapter(
                            key: PLANT_KEY,
                            name: RendarelStrings.Plant,
                            value: plant,
                            onClick: ExecuteSelectPant));
                    });
            });
        }

        /// <summary>Executes the next.</summary>
        private void ExecuteNext()
        {
            // Re-entry guard shared with plant selection.
            if (this.executingOption)
            {
                return;
            }

            this.executingOption = true;
            TaskUtils.DoAction(() =>
            {
                try
                {
                    // Any exception thrown there, such as a failed request or a serial number that
                    // cannot be parsed, ends up as the generic error message below.
                    RegisterOrUpdate();
                }
                catch
                {
                    DialogService.ShowMessageAsync(new DialogMessageSettings()
                    {
                        Message = RendarelStrings.Error,
                        MessageType = DialogMessageType.Error,
                        Buttons = DialogButton.OK,
                    }, 2000);
                }
                finally
                {
                    this.executingOption = false;
                }
            }, "ExecuteNext");
        }
        /// <summary>Executes the select pant.</summary>
        private void ExecuteSelectPant(OptionAdapter adapter)
        {
            // Ignored while Next or another selection is still running.
            if (this.executingOption)
            {
                return;
            }

            this.executingOption = true;
            TaskUtils.DoAction(() =>
            {
                try
                {
                    // Use the legacy format
                    var plantList = (Plants ?? new Plant[0]).Select(p => p.ID).ToList();
                    // The placeholder goes first so the user can clear the plant; the remaining
                    // entries are plant IDs in the order received.
                    plantList.Insert(0, NO_PLANT);

                    // Request for the input
                    var selectedValue = DialogService.SelectInput(new DialogInputSettings(null, adapter.Name, plantList, false, null));

                    // Apply the new option
                    if (selectedValue != null && selectedValue.Length == 1 && selectedValue[0] != null)
                    {
                        // Only a single non-null selection is applied; a cancelled dialog leaves
                        // the value unchanged.
                        adapter.Value = selectedValue[0];
                    }
                }
                catch
                {
                    // Nothing to do
                }
                finally
                {
                    this.executingOption = false;
                }
            }, "ExecuteSelectPant");
        }

        /// <summary>
        /// Registers or updates this instance.
        /// </summary>
        private void RegisterOrUpdate()
        {
            // Looked up by key, so a missing option gives null and fails the check below.
            OptionAdapter nameAdapter = Options.FirstOrDefault(option => option.Key == NAME_KEY);
            OptionAdapter plantAdapter = Options.FirstOrDefault(option => option.Key == PLANT_KEY);

            // The placeholder "-----" is not blank, so a device with no plant passes this check
            // and goes on.
            if (string.IsNullOrWhiteSpace(nameAdapter?.Value) || string.IsNullOrWhiteSpace(plantAdapter?.Value))
            {
                DialogService.ShowMessage(new DialogMessageSettings()
                {
                    Message = RendarelStrings.FillAllFields,
                    MessageType = DialogMessageType.Information,
                    Buttons = DialogButton.OK,
                });
                return;
            }
            else
            {
                // Parsed again here; a serial number that is not hex throws, and ExecuteNext
                // reports it.
                ulong serialNumber = Convert.ToUInt64(MobileWorkspace.DeviceInfo.SerialNumber, 16);
                string token = MobileWorkspace.GetToken();

                // The existence check is repeated instead of relying on ButtonText, so the branch
                // follows the service's current state.
                using (var deviceResponse = ArmillaAPI.HeadDevice(serialNumber).Result)
                {
                    // Not found: the device is registered with its name only, and the plant
                    // selection is not sent in this branch.
                    if (deviceResponse.StatusCode == HttpStatusCode.NotFound)
                    {
                        //Register
                        using (var registerResponse = ArmillaAPI.PostDevice(token, serialNumber, nameAdapter.Value).Result)
                        {
                            if (registerResponse.StatusCode == HttpStatusCode.OK)
                            {
                                DialogService.ShowMessageAsync(new DialogMessageSettings()
                                {
                                    Message = RendarelStrings.RegisterSuccessfull,
                                    MessageType = DialogMessageType.Success,
                                    Buttons = DialogButton.OK,
                                }, 2000);
                                // On success, logs and device system errors are uploaded as
                                // separate actions, and then the page closes.
                                TaskUtils.DoAction(RendareltionUtils.UploadLogs);
                                TaskUtils.DoAction(RendareltionUtils.UploadDeviceSystemErrors);
                                Disappear();
                            }
                            else
                            {
                                DialogService.ShowMessageAsync(new DialogMessageSettings()
                                {
                                    Message = RendarelStrings.RegisterFailed,
                                    MessageType = DialogMessageType.Error,
                                    Buttons = DialogButton.OK,
                                }, 2000);
                            }
                        }
                    }
                    else if (deviceResponse.StatusCode == HttpStatusCode.OK)
                    {
                        //Update
                        using (var updateDeviceResponse = ArmillaAPI.PatchDevice(serialNumber, nameAdapter.Value).Result)
                        {
                            // Update path: the name is patched first, and the plant is posted only
                            // if that succeeds.
                            if (updateDeviceResponse.StatusCode == HttpStatusCode.OK)
                            {
                                // The placeholder becomes an empty code: "-----" is sent as "",
                                // while a value such as "P01" is sent unchanged.
                                var code = plantAdapter.Value != NO_PLANT ? plantAdapter.Value : "";
                                using (var updatePlantResponse = ArmillaAPI.PostDevicePlant(token, serialNumber, code).Result)
                                {
                                    if (updatePlantResponse.StatusCode == HttpStatusCode.OK)
                                    {
                                        DialogService.ShowMessageAsync(new DialogMessageSettings()
                                        {
                                            Message = RendarelStrings.UpdateSuccessfull,
                                            MessageType = DialogMessageType.Success,
                                            Buttons = DialogButton.OK,
                                        }, 2000);
                                        TaskUtils.DoAction(RendareltionUtils.UploadLogs);
                                        TaskUtils.DoAction(RendareltionUtils.UploadDeviceSystemErrors);
                                        Disappear();
                                        // Returns so the failure message below is skipped; a
                                        // failed patch or plant post falls through to it.
                                        return;
                                    }
                                }
                            }

                            DialogService.ShowMessageAsync(new DialogMessageSettings()
                            {
                                Message = RendarelStrings.UpdateFailed,
                                MessageType = DialogMessageType.Error,
                                Buttons = DialogButton.OK,
                            }, 2000);
                        }
                    }
                    else
                    {
                        // Any other HEAD status, neither OK nor NotFound, shows the generic error.
                        DialogService.ShowMessageAsync(new DialogMessageSettings()
                        {
                            Message = RendarelStrings.Error,
                            MessageType = DialogMessageType.Error,
                            Buttons = DialogButton.OK,
                        }, 2000);
                    }
                }
            }
        }
        #endregion
    }
}
