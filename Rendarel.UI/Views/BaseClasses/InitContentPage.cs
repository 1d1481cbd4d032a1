/*
 * Page base that calls BaseMobileNavigableViewModel.InitializeContext on its binding context on
 * each appearance and ReleaseContext on each disappearance. Both calls run before the base
 * handlers.
 */
using Rendarel.ViewModels.BaseClasses;

namespace Rendarel.UI.Views.BaseClasses
{
    public abstract class InitContentPage : BaseNavigableContentPage
    {
        protected override void OnAppearing()
        {
            BaseMobileNavigableViewModel.InitializeContext(BindingContext);
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            BaseMobileNavigableViewModel.ReleaseContext(BindingContext);
            base.OnDisappearing();
        }
    }
}
