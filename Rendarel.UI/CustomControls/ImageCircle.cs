/*
 * Image subclass adding a BorderColor, a plain property without change notification or binding
 * support.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    public class ImageCircle: Image
    {
        public Color BorderColor { get; set; }

        public ImageCircle()
        {
        }
    }
}
