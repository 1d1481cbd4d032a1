/*
 * Stand-in for Mono.Android (not served by any registry here): a set of changes to the fragments.
 */
using System.Collections.Generic;

namespace Android.App
{
    /// <summary>
    /// Changes to the fragments of an activity, which take effect when the transaction is committed
    /// (here, by <see cref="DialogFragment.Show(FragmentTransaction, string)"/>).
    /// </summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        #region Fields

        private readonly List<Fragment> removed = new List<Fragment>();

        #endregion

        #region Constructors

        internal FragmentTransaction(FragmentManager manager)
        {
            Manager = manager;
        }

        #endregion

        #region Properties

        internal FragmentManager Manager { get; }

        /// <summary>
        /// Whether the back key undoes the transaction.
        /// </summary>
        internal bool AddedToBackStack { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Removes <paramref name="fragment"/> once committed.
        /// </summary>
        public FragmentTransaction Remove(Fragment fragment)
        {
            removed.Add(fragment);
            return this;
        }

        /// <summary>
        /// Lets the back key undo this transaction once committed.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name)
        {
            AddedToBackStack = true;
            return this;
        }

        /// <summary>
        /// Carries out the removals, on the UI thread.
        /// </summary>
        internal void CommitRemovals()
        {
            foreach (var fragment in removed)
                if (fragment is DialogFragment dialog)
                    dialog.Dismiss();
                else
                    Manager.Remove(fragment);
        }

        #endregion
    }
}
