/*
 * Stand-in for Mono.Android (not served by any registry here): a scrolling list.
 */
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// A scrolling list of the rows its adapter gives.
    /// </summary>
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public IListAdapter Adapter { get; set; }
    }
}
