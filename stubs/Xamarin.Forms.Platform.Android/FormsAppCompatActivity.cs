/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the activity that hosts Forms.
 */
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// An AppCompat activity that shows a Xamarin.Forms application through its <see cref="Platform"/>, which
    /// sends each page that comes on screen <c>Appearing</c> and takes the back key first; the application starts
    /// with the activity.
    /// </summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        #region Fields

        private Application application;
        private Platform platform;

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
            platform = new Platform(application);
        }

        /// <summary>
        /// The back key goes to the pages first (see <see cref="Platform.SendBackButtonPressed"/>), then to the activity.
        /// </summary>
        public override void OnBackPressed()
        {
            if (platform?.SendBackButtonPressed() != true)
                base.OnBackPressed();
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        #endregion
    }
}
