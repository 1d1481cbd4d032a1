/*
 * Releases the view models held by pages. For a navigation page it walks every page in the
 * navigation stack and then the page itself, disposing any IDisposable binding context and setting
 * it to null. A page that is visible and not yet marked as disappeared is not cleared at once; a
 * one-time Disappearing handler clears it later.
 */
using System.Linq;
using ObvaVex.Mobile.Views.Contracts;
using Xamarin.Forms;

namespace Rendarel.UI.Helpers
{
    public static class PageHelper
    {
        public static void ClearChildPage(Element child)
        {
            if (child is Page page)
            {
                if (page is NavigationPage navigationPage)
                {
                    // Loops over an array copy of the stack rather than the live stack.
                    var navStack = navigationPage.Navigation.NavigationStack.ToArray();

                    foreach (var p in navStack)
                    {
                        ClearBindingContext(p);
                    }
                }

                ClearBindingContext(page);
            }
        }

        public static void ClearBindingContext(Page page)
        {
            if(page == null)
            {
                return;
            }

            // A hidden page is cleared right away because it may never raise Disappearing.
            if (!page.IsVisible)
            {
                ClearBindingContextInternal(page);
                return;
            }

            if (page is IIsDisappeared disappearedPage && disappearedPage.IsDisappeared)
            {
                ClearBindingContextInternal(page);
                return;
            }

            // The handler removes itself after running, so the page is cleared only once.
            void onDetailPageDisappearing(object sender, System.EventArgs eventArgs)
            {
                ClearBindingContextInternal(page);
                page.Disappearing -= onDetailPageDisappearing;
            }
            page.Disappearing += onDetailPageDisappearing;
        }

        static void ClearBindingContextInternal(Page page)
        {
            if (page.BindingContext is System.IDisposable disposableViewModel)
            {
                disposableViewModel.Dispose();
            }
            // Set to null even when the context was not disposable, so the page drops its
            // reference either way.
            page.BindingContext = null;
        }
    }
}
