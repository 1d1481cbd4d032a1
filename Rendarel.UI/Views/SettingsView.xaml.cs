/*
 * Settings page that raises its toolbar event and schedules cancelling the view model's
 * CustomCancellationToken each time it appears, then clears its toolbar items when it disappears.
 * It sets its background from the connection state and passes tapped list items to their adapter's
 * OnClick.
 */
using System;

using ObvaVex.Utils;

using Applica.Resources;

using Xamarin.Forms;

using Rendarel.UI.ViewModels;
using Rendarel.UI.Views.BaseClasses;

namespace Rendarel.UI.Views
{
    public partial class SettingsView : OptionMenuContentPage
    {
        private SettingsViewModel ViewModel => (SettingsViewModel)BindingContext;

        private bool isPerformingAction;

        public override event EventHandler ToolbarItemAdded;

        public SettingsView()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            OnToolbarItemAdded();
            TaskUtils.DoActionDelayed(500, () => { ViewModel?.CustomCancellationToken?.Cancel(); });
        }

        protected override void OnDisappearing()
        {
            ToolbarItems.Clear();
            base.OnDisappearing();
        }
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            // A null view model makes the comparison false, so the page falls back to
            // PagesBackgroundColor.
            this.BackgroundColor = ViewModel?.IsConnected == true ? (Color)Application.Current.Resources["BottomBarBGColor"] : (Color)Application.Current.Resources["PagesBackgroundColor"];
        }
        protected void OnToolbarItemAdded()
        {
            ToolbarItemAdded?.Invoke(this, new EventArgs());
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting SelectedItem to null below raises this handler again with a null item,
            // which this check ignores.
            if (e.SelectedItem != null)
            {
                SettingsViewModel.SettingAdapter adapter = e.SelectedItem as SettingsViewModel.SettingAdapter;
                TaskUtils.DoAction(() =>
                {
                    // A selection that arrives while an earlier OnClick is still running is
                    // dropped rather than queued.
                    if (!isPerformingAction)
                    {
                        isPerformingAction = true;
                        adapter?.OnClick(adapter);
                        isPerformingAction = false;
                    }
                });
                ((ListView)sender).SelectedItem = null;
            }
        }

    }
}
