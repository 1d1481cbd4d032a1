/*
 * Stand-in for Mono.Android (not served by any registry here): the base of list adapters.
 */
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// The base of the adapters that give lists their rows.
    /// </summary>
    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        public abstract int Count { get; }

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// Tells the lists that show the adapter to draw their rows again; the stand-in's lists
        /// are not drawn, they ask the adapter for rows when they are read.
        /// </summary>
        public void NotifyDataSetChanged()
        {
        }
    }
}
