/*
 * Base class for popup pages. The hardware back button runs the bound view model's cancel command
 * instead of navigating back.
 */
using Rendarel.ViewModels.BaseClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views.BaseClasses
{
    public abstract partial class CustomPopupView : InitContentPage
    {
        public CustomPopupView()
        {

            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            var viewModel = BindingContext as CustomPopupViewModel;
            if (viewModel != null)
            {
                // OnCancel is optional; if it is null or cannot execute, the back press is still
                // swallowed.
                if (viewModel.OnCancel != null && viewModel.OnCancel.CanExecute(null))
                    viewModel.OnCancel.Execute(null);
            }

            // Returning true marks the press as handled, so the page is never popped here.
            return true;
        }
    }
}
