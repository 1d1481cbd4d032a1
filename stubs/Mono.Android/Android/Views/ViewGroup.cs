/*
 * Stand-in for Mono.Android (not served by any registry here): a view that holds other views.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Android.Views
{
    /// <summary>
    /// A view that holds child views.
    /// </summary>
    public class ViewGroup : View
    {
        #region Fields

        private readonly List<View> children = new List<View>();

        #endregion

        #region Constructors

        public ViewGroup(Context context) : base(context)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Adds <paramref name="child"/> after the others.
        /// </summary>
        public void AddView(View child) => children.Add(child);

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        #endregion
    }
}
