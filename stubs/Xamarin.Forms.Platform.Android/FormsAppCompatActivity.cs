/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the activity that hosts Forms.
 */
using System.ComponentModel;
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// An AppCompat activity that shows a Xamarin.Forms application: its main page appears when the
    /// application is loaded and each time the application gets another one (the page that was
    /// shown disappears), and the application starts with the activity.
    /// </summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        #region Fields

        private Application application;
        private Page shown;

        #endregion

        #region Properties

        /// <summary>
        /// The layout of the tab bar of tabbed pages.
        /// </summary>
        public static int TabLayoutResource { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Makes <paramref name="application"/> the current one and shows its main page.
        /// </summary>
        protected void LoadApplication(Application application)
        {
            Application.SetCurrentApplication(application);
            this.application = application;
            application.PropertyChanged += OnApplicationPropertyChanged;
            Show(application.MainPage);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        private void OnApplicationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Application.MainPage))
                Show(application.MainPage);
        }

        private void Show(Page page)
        {
            if (page == shown)
                return;
            ((IPageController)shown)?.SendDisappearing();
            shown = page;
            ((IPageController)page)?.SendAppearing();
        }

        #endregion
    }
}
