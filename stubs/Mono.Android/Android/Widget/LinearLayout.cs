/*
 * Stand-in for Mono.Android (not served by any registry here): a row or column of views.
 */
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Lays its children out in a row or a column.
    /// </summary>
    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }
}
