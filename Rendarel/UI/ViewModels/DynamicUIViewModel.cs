/*
 * Shows the configuration-wizard web content rooted at the workspace's current UI folder. While
 * the page is live, it listens to every parameter of the active profile. When any parameter's
 * IsModified flag changes, it recomputes the toolbar icon so the icon signals pending changes.
 * Initialize subscribes and Release unsubscribes, and the two must stay paired. The apply button
 * opens the changes list.
 */
using Applica.Resources;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Commands;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Rendarel.UI.ViewModels
{
    public class DynamicUIViewModel : WebContentViewModel
    {
        #region Private Fields

		private string applyChangesImageSource = "ic_toolbar_apply.png";

        private ICommand applyChangesCommand;

        #endregion

        #region Properties

        public string ApplyChangesImageSource
		{
			get => applyChangesImageSource;
			set
			{
				SetProperty(ref applyChangesImageSource, value);
			}
		}

        /// <summary>
        /// Builds a fresh list from the active profile on every read. Initialize and Release
        /// therefore walk whatever parameters the profile holds at the time each one runs.
        /// </summary>
        private List<Parameter> Parameters => MobileWorkspace.ActiveProfile.Parameters.ToList<Parameter>();

        public ICommand ApplyChanges => applyChangesCommand ?? (applyChangesCommand = new DelegateCommand(() => ExecuteApplyChanges()));


		#endregion

		#region Constructors

		public DynamicUIViewModel()
		{
			PageTitle = ApplicaStrings.ConfigurationWizard;

			SetRootFolder(MobileWorkspace.GetCurrentUIFolderPath());
		}

		#endregion

		#region Private Methods

		private void ExecuteApplyChanges()
		{
			// On error, the page is shown again through its factory rather than being left in a
			// failed state.
			MasterPageViewModel.ChangesListViewModelFactory().Appear();
		}

		#endregion

		#region Public Methods

		public override void Initialize()
		{
			base.Initialize();

			// Subscriptions made here are removed in Release. If the unsubscribe loop were
			// skipped, the parameters would keep calling into this view model after it is
			// released.
			foreach (var parameter in Parameters)
			{
				parameter.PropertyChanged += Parameter_PropertyChanged;
			}

			SetIcon();
		}

		public override void Release()
		{
			foreach (var parameter in Parameters)
			{
				parameter.PropertyChanged -= Parameter_PropertyChanged;
			}

			base.Release();
		}

		public override void OnError()
		{
			MasterPageViewModel.DynamicUIViewModelFactory().Appear();
		}

		#endregion

		#region Private Methods

		private void SetIcon()
		{
			// The icon switches only for parameters that are both modified and have a non-null
			// Watch. For example, a parameter that is modified but has no Watch leaves the plain
			// icon in place.
			var modifiedWatches = Parameters.Where(parameter => parameter.IsModified && parameter.Watch != null).ToList();
			ApplyChangesImageSource = modifiedWatches.Count() > 0 ? "ic_toolbar_apply_changes.png" : "ic_toolbar_apply.png";
		}

		private void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(Parameter.IsModified))
			{
				// The PropertyChanged event may be raised off the UI thread, so the icon update is
				// marshalled through DispatcherService before it touches the bound property.
				DispatcherService.ExecuteOnUiThread(() => SetIcon());
			}
		}

		#endregion
	}
}
