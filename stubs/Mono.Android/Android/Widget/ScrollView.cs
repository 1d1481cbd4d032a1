/*
 * Stand-in for Mono.Android (not served by any registry here): a view that scrolls its content.
 */
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Scrolls the view it holds when that does not fit.
    /// </summary>
    public class ScrollView : ViewGroup
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }
}
