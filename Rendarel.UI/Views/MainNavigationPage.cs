/*
 * A navigation stack used as the detail of the master-detail page, which moves every push and pop
 * onto the UI thread through the dispatcher service. While the stack is visible it listens for
 * display requests from AtviseManager. It opens each one as a new DynamicUIView page pushed onto
 * itself. Both services are resolved from the IoC container on first use. The event subscription
 * is tied to OnAppearing and OnDisappearing, and IsDisappeared records which of the two ran last.
 */
using Rendarel.UI.Helpers;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Views.Contracts;
using System;
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public class MainNavigationPage : NavigationPage, IMobileNavigator, IIsDisappeared
    {
        private IDispatcherService dispatcherService;
        private AtviseManager atviseManager;

        /// <summary>
        /// Resolved on first access and cached in the backing field.
        /// </summary>
        protected IDispatcherService DispatcherService
        {
            get
            {
                return dispatcherService ??
                (dispatcherService = ObvaVex.IoC.Instance.Resolve<IDispatcherService>());
            }
        }
        protected AtviseManager AtviseManager
        {
            get
            {
                return atviseManager ??
                    (atviseManager = ObvaVex.IoC.Instance.Resolve<AtviseManager>());
            }
        }

        /// <summary>
        /// False until the first OnDisappearing, and reset to false on each OnAppearing.
        /// </summary>
        public bool IsDisappeared { get; private set; }

        public MainNavigationPage(Page root) : base(root)
        {
        }

        protected override void OnAppearing()
        {
            IsDisappeared = false;
            base.OnAppearing();
            // Subscribing only while visible pairs with the unsubscribe in OnDisappearing, so
            // repeated appearances do not attach the handler twice.
            AtviseManager.OpenDisplayRequested += AtviseManager_OpenDisplayRequested;
        }

        protected override void OnDisappearing()
        {
            AtviseManager.OpenDisplayRequested -= AtviseManager_OpenDisplayRequested;
            base.OnDisappearing();
            IsDisappeared = true;
        }

        protected override void OnChildRemoved(Element child)
        {
            PageHelper.ClearChildPage(child);
            base.OnChildRemoved(child);
        }

        #region [ IMobileNavigator ]
        /// <summary>
        /// This awaits the pop inside the UI-thread delegate. GoBackAsync dispatches through
        /// ExecuteOnUiThreadAsync and starts the pop without awaiting it.
        /// </summary>
        public void GoBack(bool hideModal)
        {
            DispatcherService.ExecuteOnUiThread(async () =>
            {
                if (hideModal)
                {
                    await Navigation.PopModalAsync();
                }
                else
                {
                    await Navigation.PopAsync();
                }
            });
        }

        public void GoBackAsync(bool hideModal)
        {
            DispatcherService.ExecuteOnUiThreadAsync(() =>
            {
                if (hideModal)
                {
                    Navigation.PopModalAsync();
                }
                else
                {
                    Navigation.PopAsync();
                }
            });
        }

        public void NavigateTo(object view, bool showModal)
        {
            var page = view as Page;
            // With showModal true the page is pushed modally; otherwise it goes onto this stack.
            DispatcherService.ExecuteOnUiThread(async () =>
            {
                if (showModal)
                {
                    await Navigation.PushModalAsync(page);
                }
                else
                {
                    await Navigation.PushAsync(page);
                }
            });
        }

        #endregion

        private void AtviseManager_OpenDisplayRequested(object sender, OpenDisplayRequest openDisplayRequest)
        {
            DispatcherService.ExecuteOnUiThread(() =>
            {
                // Acts only when the top page is a DynamicUIView whose view model URL differs from
                // the requested display's URL. A request for the URL already shown, or any request
                // while another page type is on top, does nothing.
                var currentDynamicPage = CurrentPage as DynamicUIView;
                var url = AtviseManager.GetWebContentUrl(openDisplayRequest.displayName);
                if (currentDynamicPage != null &&
                    (currentDynamicPage.BindingContext as DynamicUIViewModel).WebContentUrl != url)
                {
                    var model = ObvaVex.IoC.Instance.Resolve<DynamicUIViewModel>();
                    // The new view model's parent is the view model of the dynamic page it covers.
                    model.Parent = currentDynamicPage.BindingContext as BaseMobileNavigableViewModel;
                    model.WebContentUrl = url;
                    var page = ObvaVex.IoC.Instance.Resolve<DynamicUIView>();
                    page.BindingContext = model;
                    // The request's nav bar title becomes both the page title and the view model's
                    // PageTitle.
                    page.Title = model.PageTitle = openDisplayRequest.navBarTitle;
                    // NavigateTo dispatches to the UI thread again and pushes the page
                    // non-modally.
                    NavigateTo(page, false);
                }
            });
        }
    }
}
