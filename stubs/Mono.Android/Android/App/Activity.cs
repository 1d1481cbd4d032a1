/*
 * Stand-in for Mono.Android (not served by any registry here): an Android activity.
 */
using Android.Content;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// A screen of the app: its fragments, its layout inflater, and the activities it starts for a result.
    /// </summary>
    public class Activity : Context
    {
        #region Constructors

        public Activity()
        {
            FragmentManager = new FragmentManager(this);
            LayoutInflater = new LayoutInflater(this);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The fragments of this activity.
        /// </summary>
        public FragmentManager FragmentManager { get; }

        /// <summary>
        /// Builds views from layout resources.
        /// </summary>
        public LayoutInflater LayoutInflater { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts the activity that <paramref name="intent"/> asks for; its result comes back through
        /// <see cref="OnActivityResult"/> with <paramref name="requestCode"/>. The stand-in device has no
        /// other app: the person answers it (see <see cref="DeviceUser"/>).
        /// </summary>
        public virtual void StartActivityForResult(Intent intent, int requestCode) => DeviceUser.Start(this, intent, requestCode);

        /// <summary>
        /// Receives the result of an activity started with <see cref="StartActivityForResult"/>, on the UI thread.
        /// </summary>
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        #endregion
    }
}
