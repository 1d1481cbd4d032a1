/*
 * Shows a list of configurations and folders. When the page appears it adds an import toolbar item
 * bound to the view model's "Browse" command, subscribes to the view model's warning and
 * refresh-end events, and starts loading the list. It unsubscribes from those events when it
 * disappears. A warning toolbar item is added or removed on the UI thread to follow
 * ViewModel.CanWarning(). Tapping a row opens a folder or applies a configuration, and a cell's
 * click shows its context menu.
 */
using System;
using Applica.Resources;
using Rendarel.UI.CustomControls;
using Rendarel.UI.Services;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex;
using ObvaVex.Components;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class ConfigurationsListView : OptionMenuContentPage
    {
        private ToolbarItem warningToolbarItem;
        private ToolbarItem importConfigurationToolbarItem;

        /// <summary>
        /// A direct cast, so binding any other type throws. OnAppearing uses the result without a
        /// null check, so a view model must be bound before the page appears.
        /// </summary>
        private ConfigurationsListViewModel ViewModel => (ConfigurationsListViewModel)BindingContext;
        protected readonly IDispatcherService DispatcherService = IoC.Instance.Resolve<IDispatcherService>();

        public override event EventHandler ToolbarItemAdded;

        public ConfigurationsListView()
        {
            InitializeComponent();
            // Created once and kept for the page's lifetime. OnAppearing adds it only when it is
            // absent, so repeated appearances never duplicate it.
            this.importConfigurationToolbarItem = new ToolbarItem()
            {
                Text = ApplicaStrings.Import,
                Order = ToolbarItemOrder.Secondary
            };
            this.importConfigurationToolbarItem.IconImageSource = "ic_toolbar_add.png";
            this.importConfigurationToolbarItem.SetBinding(MenuItem.CommandProperty, "Browse");
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // Brings the warning item in line with the new view model. The handler does nothing
            // while ViewModel is null.
            ViewModel_WarningCommandCanExecuteChanged(null, EventArgs.Empty);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (this.importConfigurationToolbarItem != null && !this.ToolbarItems.Contains(importConfigurationToolbarItem))
            {
                this.ToolbarItems.Add(importConfigurationToolbarItem);
            }

            OnToolbarItemAdded();
            // These handlers are removed in OnDisappearing. Keeping the two lists paired stops
            // handlers from stacking up on each reappearance.
            ViewModel.WarningCommandCanExecuteChanged += ViewModel_WarningCommandCanExecuteChanged;
            ViewModel.RefreshEnd += ViewModel_RefreshEnd;
            // warningToolbarItem was set to null on disappearing, so this call rebuilds the item
            // if a warning is currently possible.
            ViewModel_WarningCommandCanExecuteChanged(null, EventArgs.Empty);
            // The returned result is not awaited, so the page finishes appearing while loading
            // goes on.
            ViewModel.InitConfigurationListAsync();
        }

        protected override void OnDisappearing()
        {
            ViewModel.WarningCommandCanExecuteChanged -= ViewModel_WarningCommandCanExecuteChanged;
            ViewModel.RefreshEnd -= ViewModel_RefreshEnd;
            base.OnDisappearing();
            warningToolbarItem = null; // cleared from the toolbar with the others: made again when the page reappears
        }

        protected void OnToolbarItemAdded()
        {
            ToolbarItemAdded?.Invoke(this, new EventArgs());
        }

        private void Entry_TextChanged(object sender, TextChangedEventArgs e)
        {
            TaskUtils.DoAction(() =>
            {
                ViewModel.FilterText = e.NewTextValue;
            }, nameof(Entry_TextChanged));
        }

        private void ViewModel_RefreshEnd(object sender, EventArgs e)
        {
            FoldersList?.EndRefresh();
        }

        private void ViewModel_WarningCommandCanExecuteChanged(object sender, EventArgs e)
        {
            // ToolbarItems is changed only inside this queued UI-thread action, whatever thread
            // raised the event.
            DispatcherService.ExecuteOnUiThread(() =>
            {
                if (ViewModel != null)
                {
                    bool canWarning = ViewModel.CanWarning();
                    // Only a change of state acts. If CanWarning is true and there is no item, one
                    // is inserted at index 0 so it comes first. If it is false and an item exists,
                    // it is removed. Repeated calls with the same state change nothing.
                    if (canWarning && warningToolbarItem == null)
                    {
                        warningToolbarItem = new ToolbarItem() { Text = ApplicaStrings.Warning, Icon = "ic_toolbar_alert.png" };
                        warningToolbarItem.SetBinding(MenuItem.CommandProperty, "Warning");
                        this.ToolbarItems.Insert(0, warningToolbarItem);
                    }
                    else if (!canWarning && warningToolbarItem != null)
                    {
                        this.ToolbarItems.Remove(warningToolbarItem);
                        warningToolbarItem = null;
                    }
                }
            });
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again. The resulting null
            // selection fails the pattern check below and is ignored.
            if (sender is ListView)
            {
                (sender as ListView).SelectedItem = null;
            }

            if (e.SelectedItem is ConfigurationListView_ElementAdapter element)
            {
                if (element.IsFolder)
                {
                    ViewModel.ExecuteOpenFolder(element);
                }
                else
                {
                    ViewModel.ExecuteApply(element);
                }
            }
        }

        private void CustomViewCell_Clicked(object sender, EventArgs e)
        {
            // The tapped row comes from the clicked view's binding context. If GetMenuActions is
            // unset, null actions are passed.
            ConfigurationListView_ElementAdapter element = (sender as View).BindingContext as ConfigurationListView_ElementAdapter;
            IContextMenuService contextMenuService = IoC.Instance.Resolve<IContextMenuService>();

            contextMenuService.ShowContextMenu(element, sender as View, element.GetMenuActions?.Invoke(element));
        }
    }
}
