/*
 * Hosts the app's popover menu and its detail area, and routes every navigation request.
 * NavigateTo does one of three things with a page: it starts a new navigation stack as the detail,
 * pushes the page onto the existing detail, or makes it the application's root page. Whichever
 * happens, SetMainPage then decides whether the root is this page or the new page. Choosing a menu
 * item passes the item to the master's view model and closes the menu. Back navigation is handed
 * to the detail. Detail, Master and Application.Current.MainPage are the shared state these steps
 * read and replace.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ObvaVex.Components.Services;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.BaseClasses;
using System.Linq;
using Rendarel.UI.Helpers;
using Rendarel.ViewModels.DataModel;
using Page = Xamarin.Forms.Page;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;
using MasterDetailPage = Xamarin.Forms.MasterDetailPage;

namespace Rendarel.UI.Views
{
    public class MainMasterDetailPage : MasterDetailPage, IMobileNavigator
    {
        protected readonly IDispatcherService DispatcherService;
        #region [ Computed Properties ]
        /// <summary>
        /// Null when Master is not a MasterPageView; the constructor assigns one, so it is non-null
        /// unless Master is replaced later.
        /// </summary>
        private MasterPageView MasterPage => Master as MasterPageView;
        #endregion
        #region [ Constructors ]
        public MainMasterDetailPage()
        {
            DispatcherService = ObvaVex.IoC.Instance.Resolve<IDispatcherService>();
            // Popover makes the menu overlay the detail instead of sitting beside it.
            MasterBehavior = MasterBehavior.Popover;
            Master = new MasterPageView
            {
                Icon = "ic_menu.png",
                BindingContext = ObvaVex.IoC.Instance.Resolve<MasterPageViewModel>()
            };
            // This must follow the assignment of Master, because MasterPage reads Master.
            MasterPage.MasterPageItems.ItemSelected += MasterPageItems_ItemSelected;
        }

        protected override void OnChildRemoved(Element child)
        {
            PageHelper.ClearChildPage(child);
            base.OnChildRemoved(child);
        }
        #endregion
        #region [ Private Methods ]
        private void SetMainPage(Page view)
        {
            Page mainPage;
            var viewType = view.GetType();
            // Disclaimer and forced-update views replace the whole root and so hide the menu. Any
            // other page keeps this page as root, with an empty Page as the detail if none is set
            // yet.
            if (viewType == typeof(DisclaimerView) || viewType == typeof(ForceAppUpdateView))
            {
                mainPage = view;
                mainPage.On<iOS>().SetUseSafeArea(true);
            }
            else
            {
                mainPage = this;
                Detail = Detail ?? new Page();
            }
            // The swap happens only when the root actually changes, and the old root's binding
            // context is cleared after the swap on the UI thread.
            if (Application.Current.MainPage != mainPage)
            {
                DispatcherService.ExecuteOnUiThread(() =>
                {
                    var oldPage = Application.Current.MainPage;
                    Application.Current.MainPage = mainPage;
                    PageHelper.ClearBindingContext(oldPage);
                });
            }
        }

        private bool SetManagedNavigationDetailPage(Page view)
        {
            // Expects the page's binding context to be a BaseMobileNavigableViewModel. Returning
            // true tells NavigateTo that Detail has already been replaced by a new stack rooted at
            // this page.
            if (!(view.BindingContext as BaseMobileNavigableViewModel).ShowInChildPage)
            {
                DispatcherService.ExecuteOnUiThread(() =>
                {
                    var navigation = new MainNavigationPage(view);
                    var page = navigation as Page;
                    Detail = navigation;
                    return page;
                });
                return true;
            }
            return false;
        }
        #endregion
        #region [ IMobileNavigator ]
        public void NavigateTo(object view, bool showModal)
        {
            var page = view as Page;
            // DynamicUIView pages skip the iOS safe-area setting.
            if (page.GetType() != typeof(DynamicUIView))
            {
                page.On<iOS>().SetUseSafeArea(true);
            }

            // When the detail is a MainNavigationPage, the comparison uses the top page of its
            // stack.
            var currentPage = Detail;
            if (Detail is MainNavigationPage navigation)
            {
                currentPage = navigation.CurrentPage;
            }
            // A page of the type already shown is dropped, with its binding context cleared and no
            // navigation. For example, choosing the menu entry for the visible page does nothing.
            // DynamicUIView is exempt, so dynamic pages can stack.
            if (currentPage != null &&
                page != null &&
                currentPage.GetType() == page.GetType() &&
                currentPage.GetType() != typeof(DynamicUIView))
            {
                PageHelper.ClearBindingContext(page);
                return;
            }

            #region [ Setup Domain Page ]
            BaseMobileNavigableViewModel parent = null;
            // The order matters because SetManagedNavigationDetailPage may replace Detail first.
            // If it does not, the parent is read from the existing stack's top page before the
            // push. Otherwise the parent is the master's view model.
            if (!SetManagedNavigationDetailPage(page) && Detail != null)
            {
                parent = (Detail as NavigationPage)
                        ?.Navigation.NavigationStack.Last().BindingContext
                        as BaseMobileNavigableViewModel;
                (Detail as IMobileNavigator)?.NavigateTo(page, showModal);
            }
            else
            {
                parent = MasterPage.BindingContext as BaseMobileNavigableViewModel;
            }
            if (page.BindingContext is BaseMobileNavigableViewModel viewModel)
            {
                viewModel.Parent = parent;
            }
            #endregion
            #region [ Setup Applica Page ]
            // This runs on every navigation, so the root moves back to this page after a
            // disclaimer or update screen.
            SetMainPage(page);
            #endregion
        }

        /// <summary>
        /// Detail must implement IMobileNavigator, as MainNavigationPage does.
        /// </summary>
        public void GoBack(bool hideModal)
        {
            (Detail as IMobileNavigator).GoBack(hideModal);
        }

        public void GoBackAsync(bool hideModal)
        {
            (Detail as IMobileNavigator).GoBackAsync(hideModal);
        }
        #endregion
        #region [ Events & Handlers ]
        private void MasterPageItems_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // A selection is handled only when the detail is a navigation page that is showing a
            // page.
            if (MasterPage.ViewModel != null &&
                e.SelectedItem is MasterPageItem item &&
                Detail is NavigationPage detailPage &&
                detailPage.CurrentPage != null)
            {
                MasterPage.ViewModel.SelectedPageItem(item);
                IsPresented = false;
            }
        }

        #endregion
    }
}
