/*
 * Base for screens with the alarms, clone and save-configuration commands. Each command is created
 * on first access and opens another resolved view model or runs a dialog flow. Initialize
 * subscribes to the NFC manager's ProjectChanged event, and Release unsubscribes. When the project
 * changes, the user is asked whether to close the workspace.
 */
using System;
using System.IO;
using System.Windows.Input;
using Rendarel.NFC.Events;
using Rendarel.Resources;
using Rendarel.UI.ViewModels;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using ObvaVex.Utils;

namespace Rendarel.ViewModels.BaseClasses {
	/// <summary>
	/// Used for all views that uses the Logs / Alarms menu
	/// </summary>
	public abstract class InteractionCommandsViewModel : BaseMobileNavigableViewModel {

		private ICommand goToAlarmsCommand;
		public ICommand GoToAlarms => goToAlarmsCommand ?? (goToAlarmsCommand = new DelegateCommand(ExecuteGoToAlarms));

		private ICommand createConfigurationCommand;
		public ICommand CreateConfiguration => createConfigurationCommand ?? (createConfigurationCommand = new DelegateCommand(ExecuteCreateConfiguration));

		private ICommand cloneMachineCommand;
		public ICommand CloneMachineCommand => cloneMachineCommand ?? (cloneMachineCommand = new DelegateCommand(ExecuteCloneMachine));


		public override void Initialize() {
			base.Initialize();
			// Must be paired with Release; otherwise the NFC manager keeps this view model
			// subscribed after it is gone.
			NFCManager.ProjectChanged += NfcService_ProjectChanged;
		}

		public override void Release() {
			NFCManager.ProjectChanged -= NfcService_ProjectChanged;
			base.Release();
		}

		private void ExecuteGoToAlarms() {
			AlarmListViewModel alarmsVM = IoC.Instance.Resolve<AlarmListViewModel>();
			alarmsVM.Appear();
		}

		private void ExecuteCloneMachine() {
			CloneViewModel cloneVM = IoC.Instance.Resolve<CloneViewModel>();
			// The clone view is set not to show in the child page before it appears.
			cloneVM.ShowInChildPage = false;
			cloneVM.Appear();
		}

		/// <summary>
		/// Runs inside TaskUtils.DoAction. It stops with a message while the first monitoring is
		/// still incomplete, then asks for a name, prefilled with a generated default and selected.
		/// A blank or cancelled answer does nothing, and a valid name is saved as a cloud
		/// configuration.
		/// </summary>
		private void ExecuteCreateConfiguration() {
			TaskUtils.DoAction(() => {
				if(!MobileWorkspace.FirstMonitoringCompleted) {
					DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.InitializingParameters));
					return;
				}
				string newConfigurationName =
					DialogService.RequestInput(
						new DialogInputSettings(string.Format(RendarelStrings.InsertConfigurationName, ObvaVex.Commissioning.Resources.CommissioningStrings.Configuration.ToLower()),
							string.Format(RendarelStrings.SaveConfiguration, ObvaVex.Commissioning.Resources.CommissioningStrings.Configuration.ToLower()),
							DialogInputType.SingleLine, RendarelStrings.Name)
						{
							DefaultValue = IoC.Instance.Resolve<WorkspaceDesignerViewModel>().GenerateDefaultConfigurationName(),
							IsTextSelected = true
						});
				if(!string.IsNullOrWhiteSpace(newConfigurationName)) {
					// A name is kept only if stripping an extension leaves it unchanged; for
					// example, "Setup.v2" becomes "Setup", so it is rejected with an alert.
					if(newConfigurationName != Path.GetFileNameWithoutExtension(newConfigurationName) || string.IsNullOrWhiteSpace(newConfigurationName)) {
						DialogService.ShowMessageAsync(new DialogMessageSettings(string.Format(RendarelStrings.InvalidConfigurationName, ObvaVex.Commissioning.Resources.CommissioningStrings.Configuration.ToLower()), null, DialogMessageType.Alert), 2000);
						return;
					}
					MobileWorkspace.SaveCloudConfigurationRequest(newConfigurationName);
				}
			}, nameof(ExecuteCreateConfiguration));
		}

		private void NfcService_ProjectChanged(object sender, NFCHeaderEventArg e) {
			// Detaches before the blocking dialog so further ProjectChanged raisings during it
			// open no second dialog; on any result other than OK it attaches again to keep
			// listening.
			NFCManager.ProjectChanged -= NfcService_ProjectChanged;
			if(DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.ProjectChanged)) == DialogResult.OK) {
				MobileWorkspace.Close();
			} else {
				NFCManager.ProjectChanged += NfcService_ProjectChanged;
			}
		}
	}
}
