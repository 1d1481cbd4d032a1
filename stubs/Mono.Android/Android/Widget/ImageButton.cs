/*
 * Stand-in for Mono.Android (not served by any registry here): a button that shows an image.
 */
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// A button with an image instead of a text, tapped through <see cref="Views.View.PerformClick"/>.
    /// </summary>
    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context)
        {
        }
    }
}
