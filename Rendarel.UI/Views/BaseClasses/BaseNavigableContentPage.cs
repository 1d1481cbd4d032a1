/*
 * Base page that binds a navigable view model and pushes itself through the resolved
 * IMobileNavigator. Disappear goes back through the same navigator. IsDisappeared records whether
 * the page is off screen: OnAppearing sets it to false and OnDisappearing sets it to true.
 * PageHelper.ClearBindingContext reads it to decide whether to release a view model now or wait.
 */
using Rendarel.Utils;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex.Components.ViewModels;
using static ObvaVex.IoC;
using ObvaVex.Mobile.Views.Contracts;
using Xamarin.Forms;

namespace Rendarel.UI.Views.BaseClasses
{
    public class BaseNavigableContentPage : ContentPage, INavigableView, IIsDisappeared
    {
        public string BindId { get; set; }

        public void Appear(INavigableViewModel viewModel)
        {
            LoggerTrace.Write("Appear: " + viewModel.GetType().Name);
            AppearView(this, viewModel);
        }

        public void Disappear()
        {
            var viewModel = BindingContext as INavigableViewModel;
            LoggerTrace.Write("Disappear: " + viewModel?.GetType().Name);

            // If the binding context is not an INavigableViewModel, the page goes back as
            // non-modal.
            Instance.Resolve<IMobileNavigator>().GoBack(viewModel?.IsModal ?? false);
        }

        public static void AppearView(Page page, INavigableViewModel viewModel)
        {
            // The context is set before the title binding, so "PageTitle" resolves against this
            // view model. Only BaseMobileNavigableViewModel instances get the title binding.
            page.BindingContext = viewModel;
            
            if (viewModel is BaseMobileNavigableViewModel)
            {
                page.SetBinding(Page.TitleProperty, "PageTitle");
            }

            Instance.Resolve<IMobileNavigator>().NavigateTo(page, viewModel.IsModal);
        }
        
        public bool IsDisappeared { get; private set; }

        protected override void OnAppearing()
        {
            LoggerTrace.Write($"OnAppearing: {GetType().Name}");

            IsDisappeared = false;
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            LoggerTrace.Write($"OnDisappearing: {GetType().Name}");

            base.OnDisappearing();
            // Set after the base call, so the flag stays false while Disappearing handlers run.
            IsDisappeared = true;
        }
    }
}
