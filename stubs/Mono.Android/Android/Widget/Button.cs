/*
 * Stand-in for Mono.Android (not served by any registry here): a push button.
 */
using Android.Content;

namespace Android.Widget
{
    /// <summary>
    /// A button with a text, tapped through <see cref="Views.View.PerformClick"/>.
    /// </summary>
    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }
}
