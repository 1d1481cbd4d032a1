/*
 * Shared margins for the image and text of the bottom navigation bar.
 */
using Xamarin.Forms;

namespace Rendarel
{
    public class UIConstants
    {
        // Margenes de la botonera
        public static Thickness BOTTOM_NAVIGATION_IMG_MARGIN = new Thickness(0, 10, 0, 5);
        public static Thickness BOTTOM_NAVIGATION_TEXT_MARGIN = new Thickness(0, 0, 0, 5);
    }
}
