/*
 * Stand-in for Mono.Android (not served by any registry here): the fragments of an activity.
 */
using System.Collections.Generic;
using System.Threading;

namespace Android.App
{
    /// <summary>
    /// Keeps the fragments that an activity shows, by tag.
    /// </summary>
    public class FragmentManager : Java.Lang.Object
    {
        #region Fields

        private readonly Dictionary<string, Fragment> fragments = new Dictionary<string, Fragment>();
        private int backStack;

        #endregion

        #region Constructors

        internal FragmentManager(Activity activity)
        {
            Activity = activity;
        }

        #endregion

        #region Properties

        internal Activity Activity { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Starts a set of changes to the fragments.
        /// </summary>
        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>
        /// The fragment shown with <paramref name="tag"/>, or null.
        /// </summary>
        public Fragment FindFragmentByTag(string tag)
        {
            lock (fragments)
                return tag != null && fragments.TryGetValue(tag, out var fragment) ? fragment : null;
        }

        /// <summary>
        /// Adds a transaction to the back stack; gives its entry.
        /// </summary>
        internal int PushBackStack() => Interlocked.Increment(ref backStack) - 1;

        internal void Add(Fragment fragment, string tag)
        {
            fragment.Activity = Activity;
            fragment.Tag = tag;
            lock (fragments)
                if (tag != null)
                    fragments[tag] = fragment;
        }

        internal void Remove(Fragment fragment)
        {
            lock (fragments)
                if (fragment.Tag != null && fragments.TryGetValue(fragment.Tag, out var shown) && shown == fragment)
                    fragments.Remove(fragment.Tag);
        }

        #endregion
    }
}
