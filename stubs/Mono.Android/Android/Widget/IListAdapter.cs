/*
 * Stand-in for Mono.Android (not served by any registry here): what a list shows.
 */
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Gives a list its rows.
    /// </summary>
    public interface IListAdapter
    {
        /// <summary>
        /// The number of rows.
        /// </summary>
        int Count { get; }

        long GetItemId(int position);

        /// <summary>
        /// The view of row <paramref name="position"/>, filled in <paramref name="convertView"/> when given.
        /// </summary>
        View GetView(int position, View convertView, ViewGroup parent);
    }
}
