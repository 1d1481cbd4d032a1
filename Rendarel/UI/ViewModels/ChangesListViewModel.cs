/*
 * Lists pending parameter changes and either writes them to a device or reverts them. The list is
 * built from the active profile's parameters on construction, and rebuilt from a chosen
 * configuration's parameters whenever CurrentConfiguration is set. Construction turns NFC actions
 * off, and both WriteNfc and Revert turn them back on. With a configuration selected, the page is
 * closed by two back navigations; without one, it is closed by Disappear. When no connection is
 * alive, writing hands off to an NFC popup that requests a write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Rendarel.NFC;
using Applica.Resources;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using Unity;

namespace Rendarel.UI.ViewModels {

    public partial class ChangesListViewModel : Rendarel.ViewModels.BaseClasses.BaseMobileNavigableViewModel {

        /// <summary>
        /// Created on first read, so callers get an empty list rather than null before
        /// UpdateChanges fills it.
        /// </summary>
        private List<ChangeAdapter> changes;
        public List<ChangeAdapter> Changes {
            get {
                return changes ?? (changes = new List<ChangeAdapter>());
            }
        }

        private Configuration currentConfiguration;
        public Configuration CurrentConfiguration {
            get {
                return currentConfiguration;
            }
            // Assigning rebuilds the change list; a null configuration passes null parameters to
            // UpdateChanges.
            set {
                currentConfiguration = value;
                UpdateChanges(currentConfiguration?.Parameters);
            }
        }

        // Services
        private BaseNFCManager baseNFCManager;
        /// <summary>
        /// Services are resolved from the container on first use and cached in their fields for
        /// later calls.
        /// </summary>
        private BaseNFCManager BaseNFCManager {
            get {
                return baseNFCManager ?? (baseNFCManager = IoC.Instance.Resolve<BaseNFCManager>());
            }
        }

        private CommunicationStatusService communicationStatus;
        protected CommunicationStatusService CommunicationStatus {
            get {
                return communicationStatus ?? (communicationStatus = IoC.Instance.Resolve<CommunicationStatusService>());
            }
        }

        private ConversionService conversionService;
        private ConversionService ConversionService {
            get {
                return conversionService ?? (conversionService = IoC.Instance.Resolve<ConversionService>());
            }
        }

        // Commands
        private ICommand writeNfcCommand;
        public ICommand WriteNfc {
            get {
                return writeNfcCommand ?? (writeNfcCommand = new DelegateCommand(ExecuteWriteNfc));
            }
        }

        private ICommand revertCommand;
        public ICommand Revert {
            get {
                return revertCommand ?? (revertCommand = new DelegateCommand(ExecuteRevert));
            }
        }

        /// <summary>
        /// NFC stays disabled while this page is open, until WriteNfc or Revert turns it back on.
        /// </summary>
        public ChangesListViewModel() {

            // Disable NFC activation
            BaseNFCManager.CanPerformAction = false;

            // Get changes
            UpdateChanges(base.MobileWorkspace.ActiveProfile.Parameters);

            // Change page title
            PageTitle = ApplicaStrings.Changes;
        }

        /// <summary>
        /// Runs through TaskUtils.DoAction. With a configuration selected, it applies that
        /// configuration under a loader that cannot be cancelled. result starts true but is
        /// replaced by the return of ApplyConfiguration, so a failed apply skips all navigation and
        /// leaves the page open. Without a configuration, the page disappears, and an NFC write
        /// popup follows if no connection is alive.
        /// </summary>
        private void ExecuteWriteNfc() {
            TaskUtils.DoAction(() => {

                // Check if configuration was selected
                if (currentConfiguration != null) {

                    // Apply the selected configuration to the device
                    var result = true;
                    var operation = new LoadingOperation(null, string.Format(ApplicaStrings.ApplyingConfiguration, ApplicaStrings.Changes)) { Cancelable = false, Indeterminate = true };
                    LoadingService.ExecuteOperation(operation, () => {
                        // Diagnostics from the apply are not used here. The status text is updated
                        // only when the apply succeeds.
                        result = MobileWorkspace.ApplyConfiguration(currentConfiguration, operation, out DiagnosticsContainer diagnostics);
                        if (result) {
                            CommunicationStatus.UpdateStatus(string.Format(ApplicaStrings.NfcStatusLoadConfiguration, currentConfiguration.Name));
                        }
                    });

                    // Reactivate NFC and open the popup if needed
                    BaseNFCManager.CanPerformAction = true;
                    if (result) {
                        // With no live connection, the write has to be finished over NFC, so the
                        // two back navigations wait until the popup reports completion.
                        if (!MobileWorkspace.IsConnectionAlive) {
                            // Android works with the popup, else we do not have a way to check the NFC content
                            var viewModel = IoC.Instance.Resolve<NfcPopupViewModel>();
                            viewModel.Title = ApplicaStrings.ApproachNFCToWrite;
                            viewModel.NfcRequest = NfcRequest.Write;
                            // The handler is set to null before the lambda is assigned so that the
                            // lambda can refer to itself and unsubscribe, which makes it run only
                            // once.
                            EventHandler operationCompleted = null;
                            operationCompleted = (sender, e) => {
                                // Heigher level closing
                                IoC.Instance.Resolve<IMobileNavigator>().GoBackAsync(false);
                                IoC.Instance.Resolve<IMobileNavigator>().GoBackAsync(false);

                                // Unsubscribe
                                viewModel.OperationCompleted -= operationCompleted;
                            };
                            viewModel.OperationCompleted += operationCompleted;
                            viewModel.Appear();
                        } else {
                            // Heigher level closing
                            IoC.Instance.Resolve<IMobileNavigator>().GoBackAsync(false);
                            IoC.Instance.Resolve<IMobileNavigator>().GoBackAsync(false);
                        }
                    }

                }

                // Reactivate NFC
                BaseNFCManager.CanPerformAction = true;

                // Check if changes are from manual parameters
                if (currentConfiguration == null) {
                    Disappear();

                    // Iphone support
                    if (!MobileWorkspace.IsConnectionAlive) {
                        var writeRequest = IoC.Instance.Resolve<NfcPopupViewModel>();
                        writeRequest.Title = ApplicaStrings.ApproachNFCToWrite;
                        writeRequest.NfcRequest = NfcRequest.Write;
                        writeRequest.Appear();
                    }
                }
            }, nameof(ExecuteWriteNfc));
        }

        /// <summary>
        /// Every modified parameter in the active profile is reset, including any outside a
        /// selected configuration. Entries with a null Parameter are skipped.
        /// </summary>
        private void ExecuteRevert() {

            // Remove the changes
            foreach (var param in from param in MobileWorkspace.ActiveProfile.Parameters.Select(param => param.Parameter)
                                  where param != null && param.IsModified select param) {
                // Restoring SavedValue and clearing IsModified means the parameter no longer
                // counts as a change.
                param.ValueUnion = param.SavedValue;
                param.IsModified = false;
            }

            // Reactivate NFC
            BaseNFCManager.CanPerformAction = true;

            // Check if configuration was selected
            if (currentConfiguration != null) {

                // Navigate back to the editor
                IoC.Instance.Resolve<IMobileNavigator>().GoBackAsync(false);
                // Same two-page back navigation as after a successful write.
                IoC.Instance.Resolve<IMobileNavigator>().GoBackAsync(false);
            } else {

                // Close popup
                Disappear();
            }
        }

        /// <summary>
        /// Immutable row of the change list: a parameter alias with its old and new values, already
        /// formatted as strings.
        /// </summary>
        public class ChangeAdapter {
            public string Alias { get; private set; }
            public string OldValue { get; private set; }
            public string NewValue { get; private set; }

            public ChangeAdapter(string alias, string oldValue, string newValue) {
                Alias = alias;
                OldValue = oldValue;
                NewValue = newValue;
            }
        }

    }

}
