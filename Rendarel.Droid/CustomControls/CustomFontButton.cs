/*
 * The button of the app's dialog layouts, which show it in the app's font.
 */
using Android.Content;
using Android.Widget;

namespace Rendarel.Droid.CustomControls
{
    public class CustomFontButton : Button
    {
        public CustomFontButton(Context context) : base(context)
        {
        }
    }
}
