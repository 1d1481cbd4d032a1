/*
 * Backs a parameter list page. It holds a list built from the workspace's visible parameters,
 * narrowed to a configuration's own parameters when one is set and optionally reordered by a name
 * list, and it opens an editing dialog when a parameter is picked. Structural changes to the
 * visible list rebuild that list. IsModified events, attached in Initialize and detached in
 * Release, switch the apply-changes toolbar icon.
 */
using Rendarel.Services.Contracts;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Entities;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace Rendarel.UI.ViewModels
{
    public class VariableListViewModel : InteractionCommandsViewModel
    {
        /// <summary>
        /// Until a value is assigned, the nullable backing field stays null and the button follows
        /// whether the workspace has any tags; an explicit assignment then overrides that.
        /// </summary>
        public bool ShowFilterButton
        {
            get => showFilterButton ?? MobileWorkspace.HasAvailableTags;
            set => SetProperty(ref showFilterButton, value);
        }

        private bool? showFilterButton;

        public bool ShowFilterText
        {
            get => showFilterText;
            set => SetProperty(ref showFilterText, value);
        }

        private bool showFilterText = true;

        public string ApplyChangesImageSource
        {
            get => applyChangesImageSource;
            set => SetProperty(ref applyChangesImageSource, value);
        }

        private string applyChangesImageSource = "ic_toolbar_apply.png";

        public string[] OrderedParamFilter { get; set; }

        /// <summary>
        /// Works as a one-shot trigger rather than a held selection. A newly selected parameter
        /// that is writable and has a ValueUnion opens the dialog, then the setter assigns null to
        /// itself. That nested call changes the value to null and skips the dialog, and its own
        /// reset finds no change, so recursion stops after one level and no selection stays.
        /// </summary>
        public Parameter SelectedParameter
        {
            get { return selectedParameter; }
            set
            {
                if (SetProperty(ref selectedParameter, value))
                {
                    if (selectedParameter != null && !selectedParameter.ReadOnly)
                    {
                        if (selectedParameter.ValueUnion != null)
                        {
                            IoC.Instance.Resolve<IDialogOpener>().ShowDialog(selectedParameter);
                        }
                    }
                    SelectedParameter = null;
                }
            }
        }

        private Parameter selectedParameter;

        /// <summary>
        /// Raises no notification for itself but rebuilds FilteredParameters, whose setter then
        /// maps names onto this configuration's parameters.
        /// </summary>
        public Configuration CurrentConfiguration
        {
            get { return currentConfiguration; }
            set
            {
                currentConfiguration = value;
                FilteredParameters = MobileWorkspace.VisibleParameters.ToList();
            }
        }

        private Configuration currentConfiguration;

        public IList<Parameter> FilteredParameters
        {
            // With a non-empty OrderedParamFilter the getter returns a new list holding only the
            // listed names, in the array's order; for example, filter {"B","A"} over stored A, B,
            // C yields B, A. Otherwise the stored list itself is returned. A null backing field is
            // replaced by an empty list in both branches, so the getter never returns null.
            get => OrderedParamFilter?.Length > 0 ? filteredParameters?.Where(p => OrderedParamFilter.Contains(p.Name)).OrderBy(p => OrderedParamFilter.IndexOf(p.Name)).ToList() ?? (filteredParameters = new List<Parameter>()) : filteredParameters ?? (filteredParameters = new List<Parameter>());
            // With a configuration set, the stored list is the configuration's parameters whose
            // name matches any incoming parameter, in configuration order. The incoming value must
            // then be non-null, because Any is called on it. Without a configuration the value is
            // stored as given.
            set => SetProperty(ref filteredParameters, CurrentConfiguration != null ? CurrentConfiguration.Parameters.Where(configurationParameter => value.Any(parameter => parameter.Name.Equals(configurationParameter.Name))).Select(p => (Parameter)p).ToList() : value);
        }

        private List<Parameter> Parameters => (CurrentConfiguration != null ? (IEnumerable<Parameter>)CurrentConfiguration.Parameters : MobileWorkspace.ActiveProfile.Parameters).ToList();

        private IList<Parameter> filteredParameters;

        public ICommand OpenFiletersPage { get; }

        public ICommand ApplyChanges
        {
            get
            {
                return applyChangesCommand ?? (applyChangesCommand = new DelegateCommand(ExecuteApplyChanges));
            }
        }

        private ICommand applyChangesCommand;

        public VariableListViewModel()
        {
            // Starts the page with no search text and no tag enabled in the shared workspace.
            MobileWorkspace.SearchText = String.Empty;
            foreach (ParameterTag parameterTag in MobileWorkspace.AvailableTags)
            {
                parameterTag.Enabled = false;
            }

            OpenFiletersPage = new DelegateCommand(ExecuteOpenFiletersPage);

            PageTitle = Resources.RendarelStrings.ParameterList;

            FilteredParameters = MobileWorkspace.VisibleParameters.ToList();

            // Rebuilds on structural changes to the visible list; removed again in OnDispose and
            // in the finalizer.
            MobileWorkspace.VisibleParameters.ListChanged += VisibleParameters_ListChanged;
        }

        ~VariableListViewModel()
        {
            MobileWorkspace.VisibleParameters.ListChanged -= VisibleParameters_ListChanged;
        }

        public override void Initialize()
        {
            base.Initialize();

            foreach (Parameter parameter in Parameters)
            {
                parameter.PropertyChanged += Parameter_PropertyChanged;
            }

            SetIcon();
        }

        public override void Release()
        {
            foreach (Parameter parameter in Parameters)
            {
                parameter.PropertyChanged -= Parameter_PropertyChanged;
            }

            base.Release();
        }

        protected override void OnDispose()
        {
            MobileWorkspace.VisibleParameters.ListChanged -= VisibleParameters_ListChanged;
            base.OnDispose();
        }

        private void ExecuteOpenFiletersPage()
        {
            IoC.Instance.Resolve<FilterViewModel>().Appear();
        }

        private void ExecuteApplyChanges()
        {
            ChangesListViewModel changesListViewModel = MasterPageViewModel.ChangesListViewModelFactory();

            if (CurrentConfiguration != null)
            {
                changesListViewModel.CurrentConfiguration = CurrentConfiguration;
            }

            changesListViewModel.Appear();
        }

        private void SetIcon()
        {
            // Only modified parameters that also have a non-null Watch count, so a modified
            // parameter without one leaves the plain icon.
            List<Parameter> changedParameters = Parameters.Where(parameter => parameter.IsModified && parameter.Watch != null).ToList();

            ApplyChangesImageSource = changedParameters.Count() > 0 ? "ic_toolbar_apply_changes.png" : "ic_toolbar_apply.png";
        }

        private void VisibleParameters_ListChanged(object sender, ListChangedEventArgs e)
        {
            switch (e.ListChangedType)
            {
                // Only these structural change types rebuild the list; ItemChanged and
                // property-descriptor changes fall through untouched.
                case ListChangedType.Reset:
                case ListChangedType.ItemAdded:
                case ListChangedType.ItemDeleted:
                case ListChangedType.ItemMoved:
                    FilteredParameters = MobileWorkspace.VisibleParameters.ToList();
                    break;
            }

            return;
        }

        private void Parameter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // SetIcon is posted through the dispatcher so the bound image source changes on the UI
            // thread, whatever thread raised the event.
            if (e.PropertyName == nameof(Parameter.IsModified))
            {
                DispatcherService.ExecuteOnUiThread(() => SetIcon());
            }
        }
    }
}
