/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): the activity that hosts Forms.
 */
using Android.Support.V7.App;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// An AppCompat activity that shows a Xamarin.Forms application through its <see cref="Platform"/>, which
    /// sends each page that comes on screen <c>Appearing</c>; the application starts with the activity.
    /// </summary>
    public class FormsAppCompatActivity : AppCompatActivity
    {
        #region Fields

        private Application application;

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
            new Platform(application);
        }

        protected override void OnStart()
        {
            base.OnStart();
            application?.SendStart();
        }

        #endregion
    }
}
