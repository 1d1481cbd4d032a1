/*
 * Stand-in for Mono.Android (not served by any registry here): a set of changes to the fragments.
 */
namespace Android.App
{
    /// <summary>
    /// Changes to the fragments of an activity; they would take effect when committed, which the app never does.
    /// </summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        #region Constructors

        internal FragmentTransaction()
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Removes <paramref name="fragment"/> once committed.
        /// </summary>
        public FragmentTransaction Remove(Fragment fragment) => this;

        /// <summary>
        /// Lets the back key undo this transaction once committed.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        #endregion
    }
}
