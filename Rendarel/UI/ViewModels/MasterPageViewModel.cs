/*
 * Builds the side menu and picks the landing page from the mobile workspace state. Every read of
 * MasterPageItems rebuilds the list from the item properties, and each item carries a factory that
 * resolves its page view model from the IoC container. The static factories hold that resolution
 * logic so it can be reused, including the choice of home page and of the page shown before
 * writing parameters. Workspace LoadCompleted and Disconnected events raise property changes so
 * bound views re-read the items, title and subtitle.
 */
using System;
using System.Collections.Generic;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using Rendarel.Resources;
using System.Linq;
using ObvaVex.Targeting;
using Rendarel.Services;

namespace Rendarel.UI.ViewModels
{
    public class MasterPageViewModel: BaseMobileNavigableViewModel
    {
        /// <summary>
        /// Rebuilt on every read. Bindings get fresh items only when a PropertyChanged for this
        /// name makes them read it again, which the workspace event handlers below trigger.
        /// </summary>
        public IEnumerable<MasterPageItem> MasterPageItems => SetMasterPageItems();
        /// <summary>
        /// Decides the home page from the designer workspace. No active profile, or the NoProfile
        /// sentinel, leads to ConnectionViewModel. Otherwise, dynamic UI availability chooses
        /// DynamicUIViewModel over VariableListViewModel.
        /// </summary>
        public static readonly Func<Type> GetHomeViewModelType = () =>
       {
           var workspace = ObvaVex.IoC.Instance.Resolve<WorkspaceDesignerViewModel>();
           if (workspace.ActiveProfile == null || workspace.ActiveProfile == WorkspaceManagerViewModel.NoProfile)
               return typeof(ConnectionViewModel);
           else if (workspace.IsDynamicUIAvailable)
               return typeof(DynamicUIViewModel);
           else
               return typeof(VariableListViewModel);
       };
        public static readonly Func<ConnectionViewModel> ConnectionViewModelFactory = () =>
        {
            var home = ObvaVex.IoC.Instance.Resolve<ConnectionViewModel>();
            home.ShowInChildPage = false;
            return home;
        };

        /// <summary>
        /// Resolves the page type first, then dispatches to the matching factory. The lambdas read
        /// the other static fields only when invoked, so it does not matter that those fields are
        /// declared later. The exception covers any type GetHomeViewModelType could return that has
        /// no branch here.
        /// </summary>
        public static readonly Func<BaseMobileNavigableViewModel> HomeViewModelFactory = () =>
        {
            Type homeType = GetHomeViewModelType();
            if (homeType == typeof(ConnectionViewModel))
                return ConnectPageViewModelFactory();
            else if (homeType == typeof(VariableListViewModel))
                return ParametersListViewModelFactory();
            else if (homeType == typeof(DynamicUIViewModel))
                return DynamicUIViewModelFactory();
            else
                throw new NotImplementedException($"The home type {homeType} isn't managed");
        };
        /// <summary>
        /// Like the other page factories, it sets ShowInChildPage to false on the resolved instance
        /// before returning it.
        /// </summary>
        public static readonly Func<ConnectionViewModel> ConnectPageViewModelFactory = () =>
        {
            var home = ObvaVex.IoC.Instance.Resolve<ConnectionViewModel>();
            home.ShowInChildPage = false;
            return home;
        };
        public static readonly Func<DynamicUIViewModel> DynamicUIViewModelFactory = () =>
        {
            var home = ObvaVex.IoC.Instance.Resolve<DynamicUIViewModel>();
            home.ShowInChildPage = false;
            return home;
        };
        public static  readonly Func<VariableListViewModel> ParametersListViewModelFactory = () =>
        {
            var home = ObvaVex.IoC.Instance.Resolve<VariableListViewModel>();
            home.ShowInChildPage = false;
            return home;
        };

        /// <summary>
        /// ?? binds tighter than ?:, so this reads as DataLoaded ? (MenuTitle ?? "") : "". A loaded
        /// workspace with no menu title and an unloaded workspace both give an empty string, never
        /// null. Subtitle follows the same rule.
        /// </summary>
        public string Title => MobileWorkspace.DataLoaded ? MobileWorkspace.MenuTitle ?? string.Empty : string.Empty;

        public string Subtitle => MobileWorkspace.DataLoaded ? MobileWorkspace.MenuSubTitle ?? string.Empty : string.Empty;

        /// <summary>
        /// Each menu item property builds a new MasterPageItem on every read. The item stores only
        /// a factory, so its page view model is resolved when the item is selected, not when the
        /// menu is built.
        /// </summary>
        protected MasterPageItem ConnectPageItem => new MasterPageItem
        {
            Title = RendarelStrings.Connect,
            IconSource = "ic_menu_connect.png",
            IsEnabled = true,
            ProduceTargetViewModel = ConnectPageViewModelFactory
        };

        protected MasterPageItem SettingsPageItem => new MasterPageItem
        {
            Title = RendarelStrings.Settings,
            IconSource = "ic_menu_settings.png",
            IsEnabled = true,
            ProduceTargetViewModel = () =>
            {
                var viewmodel = ObvaVex.IoC.Instance.Resolve<SettingsViewModel>();
                viewmodel.ShowInChildPage = false;
                return viewmodel;
            }
        };

        protected MasterPageItem PacketsManagerPageItem => new MasterPageItem
        {
            Title = RendarelStrings.PacketsManager,
            IconSource = "ic_menu_content.png",
            IsEnabled = true,
            ProduceTargetViewModel = () =>
            {
                var viewmodel = ObvaVex.IoC.Instance.Resolve<PacketsManagerViewModel>();
                viewmodel.ShowInChildPage = false;
                return viewmodel;
            }
        };

        protected MasterPageItem DynamicPageItem => new MasterPageItem
        {
            Title = RendarelStrings.ConfigurationWizard,
            IconSource = "ic_menu_home.png",
            IsEnabled = true,
            ProduceTargetViewModel = DynamicUIViewModelFactory
        };

        protected MasterPageItem ParameterListPageItem => new MasterPageItem
        {
            Title = RendarelStrings.ParameterList,
            IsEnabled = true,
            IconSource = "ic_menu_list.png",
            ProduceTargetViewModel = ParametersListViewModelFactory
        };

        protected MasterPageItem ConfigurationPageItem => new MasterPageItem
        {
            Title = RendarelStrings.Configurations,
            IsEnabled = true,
            IconSource = "ic_menu_configuration.png",
            ProduceTargetViewModel = () =>
            {
                var viewmodel = ObvaVex.IoC.Instance.Resolve<ConfigurationsListViewModel>();
                viewmodel.ShowInChildPage = false;
                return viewmodel;
            }
        };

        /// <summary>
        /// Returns null when AlarmsEnabled finds neither workspace alarms nor watched alarm
        /// parameters, so callers must check for null before adding it to the menu.
        /// </summary>
        protected MasterPageItem AlarmsPageItem
        {
            get
            {
                if (AlarmsEnabled())
                {
                    return new MasterPageItem
                    {
                        Title = RendarelStrings.Alarms,
                        IsEnabled = true,
                        IconSource = "ic_menu_bell.png",
                        ProduceTargetViewModel = () =>
                        {
                            var viewmodel = ObvaVex.IoC.Instance.Resolve<AlarmListViewModel>();
                            viewmodel.ShowInChildPage = false;
                            return viewmodel;
                        }
                    };
                }
                return null;
            }
        }



        protected MasterPageItem ManualPageItem => new MasterPageItem
        {
            Title = RendarelStrings.Manuals,
            IsEnabled = true,
            IconSource = "ic_menu_documents.png",
            ProduceTargetViewModel = () =>
            {
                var viewmodel = ObvaVex.IoC.Instance.Resolve<ManualsListViewModel>();
                viewmodel.ShowInChildPage = false;
                return viewmodel;
            }
        };

        protected MasterPageItem InfoPageItem => new MasterPageItem
        {
            Title = RendarelStrings.Info,
            IconSource = "ic_menu_info.png",
            IsEnabled = true,
            ProduceTargetViewModel = () =>
            {
                var viewmodel = ObvaVex.IoC.Instance.Resolve<InfoViewModel>();
                viewmodel.ShowInChildPage = false;
                return viewmodel;
            }
        };

        protected MasterPageItem DisconnectPageItem => new MasterPageItem
        {
            Title = RendarelStrings.Disconnect,
            IconSource = "ic_menu_disconnect.png",
            IsEnabled = true,
            ProduceTargetViewModel = () =>
            {
                var viewmodel = ObvaVex.IoC.Instance.Resolve<LogoutViewModel>();
                viewmodel.ShowInChildPage = false;
                return viewmodel;
            }
        };

        /// <summary>
        /// Subscribes to workspace load and disconnect so the computed menu, title and subtitle are
        /// announced again whenever the connection state changes.
        /// </summary>
        public MasterPageViewModel()
        {
            MobileWorkspace.LoadCompleted += MobileWorkspace_LoadCompleted;
            MobileWorkspace.Disconnected += MobileWorkspace_Disconnected;
        }

      ~MasterPageViewModel()
        {
            MobileWorkspace.LoadCompleted -= MobileWorkspace_LoadCompleted;
            MobileWorkspace.Disconnected -= MobileWorkspace_Disconnected;
        }

        /// <summary>
        /// Example: with data loaded and only dynamic UI and manuals available, the list is
        /// Disconnect, ConfigurationWizard, Manuals, PacketsManager, Settings, Info. With no data
        /// loaded it is Connect, PacketsManager, Settings, Info.
        /// </summary>
        protected IEnumerable<MasterPageItem> SetMasterPageItems()
        {
            var result = new List<MasterPageItem>();

            if (MobileWorkspace.DataLoaded)
            {
                result.Add(DisconnectPageItem);
                if (MobileWorkspace.IsDynamicUIAvailable) result.Add(DynamicPageItem);
                if (MobileWorkspace.IsParameterListFeatureSupported) result.Add(ParameterListPageItem);
                // The getter runs twice here. AlarmsEnabled is therefore evaluated twice, and the
                // item added is a new instance, not the one tested for null.
                if (MobileWorkspace.IsAlarmFeatureSupported && AlarmsPageItem != null) result.Add(AlarmsPageItem);
                if (MobileWorkspace.IsConfigurationFeatureSupported)
                {
                    // The configuration entry needs the feature flag and also either
                    // configurations or a clone to be available. The feature flag alone adds
                    // nothing.
                    if (MobileWorkspace.IsConfigurationAvailable || MobileWorkspace.IsCloneAvailable) result.Add(ConfigurationPageItem);
                }

                if (MobileWorkspace.IsManualAvailable) result.Add(ManualPageItem);
            }
            else
                result.Add(ConnectPageItem);
            result.Add(PacketsManagerPageItem);
            result.Add(SettingsPageItem);
            result.Add(InfoPageItem);
            return result;
        }

        /// <summary>
        /// Called with the item the user picked. An item without a factory is ignored, and a null
        /// item throws NullReferenceException. Each selection calls the factory again before Appear
        /// shows the page.
        /// </summary>
        public void SelectedPageItem(MasterPageItem masterPageItem)
        {
            if (masterPageItem.ProduceTargetViewModel == null)
                return;
            masterPageItem.ProduceTargetViewModel().Appear();
        }

        bool AlarmsEnabled()
        {
            WorkspaceManagerViewModel workspaceService = MobileWorkspace;
            // Alarms?.Count yields null for a missing list, and null > 0 is false. A null list
            // therefore falls through to the parameter check instead of throwing.
            if (workspaceService.Workspace.Alarms?.Count > 0)
                return true;
            // The alarm list should also be displayed if there is at least one parameter with the Alarm attribute.
            else if (workspaceService.Workspace.Parameters.Count(p => p.HasAttribute(ParameterAttributes.Alarm) && p.Watch != null) > 0)
                return true;
            return false;
        }
        /// <summary>
        /// The three properties are computed without backing fields, so raising PropertyChanged is
        /// the only way bound views learn that they now reflect loaded data.
        /// </summary>
        void MobileWorkspace_LoadCompleted(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(MasterPageItems));
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(Subtitle));
        }

        /// <summary>
        /// Mirrors the load handler so bindings re-read the menu, title and subtitle after a
        /// disconnect. Their values follow whatever DataLoaded reports at that moment.
        /// </summary>
        void MobileWorkspace_Disconnected(object sender, EventArgs e)
        {
            OnPropertyChanged(nameof(MasterPageItems));
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(Subtitle));
        }

        #region Parameters
        /// <summary>
        /// Picks the page shown before writing parameters. It first counts the active profile's
        /// modified parameters that carry none of the nine excluded attributes. Only when that
        /// count is positive and more than one parameter is both modified and watched does it
        /// return the changes list; otherwise it goes straight to the NFC write popup. Example: two
        /// modified, writable, watched parameters give the changes list, while one gives the popup.
        /// </summary>
        public static readonly Func<BaseMobileNavigableViewModel> GetWriteParametersViewModel = () =>
        {
            var workspace = ObvaVex.IoC.Instance.Resolve<WorkspaceDesignerViewModel>();
            int unsentChanges = workspace.ActiveProfile.Parameters.Select(param => param.Parameter).Where(param => param != null && param.IsModified && (!param.Attributes.Contains(ParameterAttributes.Display)) &&
                    (!param.Attributes.Contains(ParameterAttributes.StaticChange)) &&
                    (!param.Attributes.Contains(ParameterAttributes.SilentlyEditable)) &&
                    (!param.Attributes.Contains(ParameterAttributes.Action)) &&
                    (!param.Attributes.Contains(ParameterAttributes.View)) &&
                    (!param.Attributes.Contains(ParameterAttributes.Event)) &&
                    (!param.Attributes.Contains(ParameterAttributes.Calculed)) &&
                    (!param.Attributes.Contains(ParameterAttributes.ReadOnly)) &&
                    (!param.Attributes.Contains(ParameterAttributes.TimestampReadOnly))).Count();
            if (unsentChanges > 0 )
            {
                // This count uses no attribute filter and needs a non-null Watch, so it can differ
                // from unsentChanges. The list is resolved directly rather than through
                // ChangesListViewModelFactory, so ShowInChildPage is left as resolved.
                if (workspace.ActiveProfile.Parameters.Count(param => param.Parameter != null && param.Parameter.IsModified && param.Watch != null) > 1)
                    return ObvaVex.IoC.Instance.Resolve<ChangesListViewModel>();
            }

            var viewmodel = ObvaVex.IoC.Instance.Resolve<NfcPopupViewModel>();
            // Title is set before NfcRequest because assigning NfcRequest starts the NFC write
            // request at once in its setter. If the resolved popup already holds Write,
            // SetProperty reports no change and no request is issued.
            viewmodel.Title = RendarelStrings.ApproachNFCToWrite;
            viewmodel.NfcRequest = NfcRequest.Write;
            return viewmodel;
        };
        /// <summary>
        /// Sets ShowInChildPage to true, unlike the page factories above, which all set it to
        /// false.
        /// </summary>
        public static readonly Func<ChangesListViewModel> ChangesListViewModelFactory = () =>
        {
            var viewmodel = ObvaVex.IoC.Instance.Resolve<ChangesListViewModel>();
            viewmodel.ShowInChildPage = true;
            return viewmodel;
        };
        #endregion
    }
}
