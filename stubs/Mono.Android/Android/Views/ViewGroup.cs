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

        /// <summary>
        /// Removes the children.
        /// </summary>
        public void RemoveAllViews() => children.Clear();

        public int ChildCount => children.Count;

        /// <summary>
        /// The child at <paramref name="index"/>, or null.
        /// </summary>
        public View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        /// <summary>
        /// The children stacked one under the other.
        /// </summary>
        protected override int ContentHeight => children.Where(c => c.Visibility != ViewStates.Gone).Sum(c => c.Height);

        internal override View Find(int id) => base.Find(id) ?? children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);

        #endregion

        #region Nested types

        /// <summary>
        /// The size a view asks of its parent, in pixels or as <see cref="MatchParent"/> or <see cref="WrapContent"/>.
        /// </summary>
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;

            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        #endregion
    }
}
