/*
 * Shows the view model's WebContentUrl in a CustomWebView that is built fresh each time the page
 * appears and discarded when it disappears. AddWebView shows loading, makes a hidden browser the
 * page Content and subscribes two local handlers: a successful load hides loading and reveals the
 * browser, while an error unsubscribes both handlers and reports to the view model. RemoveWebView
 * clears the browser and empties Content.
 */
using System;
using Rendarel.UI.CustomControls;
using Rendarel.ViewModels.BaseClasses;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public abstract partial class WebContentView : BaseClasses.InitContentPage
    {
        /// <summary>
        /// AddWebView reads this only when it builds a browser, so a change takes effect on the
        /// next appearance.
        /// </summary>
        bool allowZoom;

        public CustomWebView Browser
        {
            // Returns null after RemoveWebView, or when Content is some other view.
            get => Content as CustomWebView;
            private set => Content = value;
        }

        /// <summary>
        /// This is a direct cast, so a BindingContext of another type throws. A null context makes
        /// AddWebView throw at ShowLoading.
        /// </summary>
        WebContentViewModel ViewModel => (WebContentViewModel)BindingContext;

        #region Public Poroperty

        public bool AllowZoom{
            get { return allowZoom; }
            set { allowZoom = value; OnPropertyChanged ("AllowZoom"); }
        }

        #endregion


        public WebContentView ()
		{
			InitializeComponent ();
		}

        #region Override

        protected override void OnAppearing()
        {
            base.OnAppearing();
            AddWebView();
        }

        protected override void OnDisappearing()
        {
            RemoveWebView();
            base.OnDisappearing();


        }

        #endregion

        #region WebView management

        protected void AddWebView()
        {

            // These are local functions so that the same delegate instances can be unsubscribed
            // later. Removing the load handler on error stops a failed page from being shown
            // afterwards.
            void Browser_Error(object sender, EventArgs e) {
                    if (Browser != null)
                    {
                    Browser.Error -= Browser_Error;
                        Browser.PageContentLoaded -= onPageContentLoaded;
                    }
                ViewModel?.HideLoading();
                ViewModel?.OnError();
            }

            void onPageContentLoaded(object loadedSender, EventArgs eventArgs) {
                ViewModel?.HideLoading();
                if (Browser != null)
                    {
                        Browser.PageContentLoaded -= onPageContentLoaded;
                        Browser.IsVisible = true;
                    }
            }
            ViewModel.ShowLoading();
            Browser = new CustomWebView()
            {
                Uri = ViewModel.WebContentUrl,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false,
                AllowZoom = AllowZoom
            };

            Browser.Error += Browser_Error;
            Browser.PageContentLoaded += onPageContentLoaded;
        }


        public void RemoveWebView()
        {
            if (Browser != null)
            {
                // Приходится это делать, т.к. иначе после закрытия какой-нибудь веб страницы вью продолжает грузить страницу и мигать крутилкой
                Browser.CleanUp();
                Browser.BatchCommit();
                Browser.Uri = null;
                Browser.IsEnabled = false;
                Browser.IsVisible = false;
                // This sets Content to null, detaching the browser from the page.
                Browser = null;
            }
        }

        #endregion
    }
}
