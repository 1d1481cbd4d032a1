/*
 * Stand-in for Mono.Android (not served by any registry here): a view that shows an image.
 */
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Shows an image.
    /// </summary>
    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }
    }
}
