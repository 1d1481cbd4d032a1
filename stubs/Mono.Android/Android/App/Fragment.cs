/*
 * Stand-in for Mono.Android (not served by any registry here): a part of an activity's screen.
 */
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// A part of an activity's screen, added to its fragment manager under a tag.
    /// </summary>
    public class Fragment : Java.Lang.Object
    {
        #region Properties

        /// <summary>
        /// The activity the fragment is added to.
        /// </summary>
        public Activity Activity { get; internal set; }

        /// <summary>
        /// The tag the fragment was added with.
        /// </summary>
        public string Tag { get; internal set; }

        /// <summary>
        /// What the fragment was given to build itself from, which a phone keeps when it re-creates the fragment.
        /// </summary>
        public Bundle Arguments { get; set; }

        #endregion

        #region Methods

        /// <summary>
        /// Called when the fragment is created.
        /// </summary>
        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Builds the fragment's view (none by default).
        /// </summary>
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        /// <summary>
        /// Called when the fragment's view goes away.
        /// </summary>
        public virtual void OnDestroyView()
        {
        }

        #endregion
    }
}
