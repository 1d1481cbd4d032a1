/*
 * Stand-in for Mono.Android (not served by any registry here): a view of adapter rows.
 */
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// A view whose rows an adapter gives, and which the person taps.
    /// </summary>
    public abstract class AdapterView : ViewGroup
    {
        #region Constructors

        protected AdapterView(Context context) : base(context)
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised when a row is tapped.
        /// </summary>
        public event EventHandler<ItemClickEventArgs> ItemClick;

        #endregion

        #region Methods

        /// <summary>
        /// A tap on row <paramref name="position"/>: raises <see cref="ItemClick"/>; false when nobody listens.
        /// </summary>
        public bool PerformItemClick(View view, int position, long id)
        {
            var handler = ItemClick;
            handler?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return handler != null;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// The row tapped.
        /// </summary>
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }

            public View View { get; }

            public int Position { get; }

            public long Id { get; }
        }

        #endregion
    }
}
