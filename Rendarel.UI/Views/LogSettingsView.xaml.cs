/*
 * Forwards a tapped log list row to its adapter's click handler, then clears the selection so the
 * same row can be tapped again.
 */
using Rendarel.UI.ViewModels;
using ObvaVex.Utils;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class LogSettingsView : BaseClasses.InitContentPage
    {
        private bool isPerformingAction;

        public LogSettingsView()
        {
            InitializeComponent();
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with null, which this check
            // skips.
            if (e.SelectedItem != null)
            {
                LogSettingsViewModel.LogAdapter adapter = e.SelectedItem as LogSettingsViewModel.LogAdapter;
                TaskUtils.DoAction(() =>
                {
                    // Skips a tap that arrives while an earlier click handler is still running.
                    if (!isPerformingAction)
                    {
                        isPerformingAction = true;
                        adapter?.OnClick?.Invoke(adapter);
                        isPerformingAction = false;
                    }
                }, "ListView_ItemSelected");
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
