/*
 * Code-behind for a Xamarin.Forms page that, when a list option is tapped, runs that option's
 * click callback and then clears the selection so the same row can be tapped again.
 */
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views.BaseClasses;
using Rendarel.ViewModels.DataModel;
using ObvaVex.Components.Services;
using ObvaVex.Utils;

using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class RegisterDeviceView : InitContentPage
    {
        private RegisterDeviceViewModel ViewModel => (RegisterDeviceViewModel)this.BindingContext;
        protected readonly IDispatcherService DispatcherService = ObvaVex.IoC.Instance.Resolve<IDispatcherService>();

        public RegisterDeviceView ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set while an option's callback runs, so a selection arriving in that window is skipped
        /// rather than queued.
        /// </summary>
        bool isPerformingAction;
        ToolbarItem refreshToolbarItem;

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Resetting SelectedItem to null below raises this handler again with a null item,
            // which this check ignores.
            if (e.SelectedItem != null)
            {
                // A selected item that is not an OptionAdapter becomes null here, so nothing is
                // invoked.
                OptionAdapter adapter = e.SelectedItem as OptionAdapter;

                TaskUtils.DoAction(() =>
                {
                    if (!isPerformingAction)
                    {
                        isPerformingAction = true;
                        adapter?.OnClick?.Invoke(adapter);
                        isPerformingAction = false;
                    }

                }, nameof(ListView_ItemSelected));

                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
