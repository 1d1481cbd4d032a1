/*
 * Maps a font family and Xamarin.Forms attributes to a file name of the form family-style.ttf,
 * where the style is Regular, Bold, Italic or BoldItalic; e.g. "Sans" with Bold|Italic gives
 * "Sans-BoldItalic.ttf".
 */
using Xamarin.Forms;

namespace Rendarel.Droid.Helpers
{
    public static class FontHelper
    {
        public static string GetFontName(string fontFamily, FontAttributes fontAttributes)
        {
            var style = "Regular";
            // Both flags are tested first, because the Bold check alone would also match
            // Bold|Italic.
            if (fontAttributes.HasFlag(FontAttributes.Bold) &&
                fontAttributes.HasFlag(FontAttributes.Italic))
            {
                style = "BoldItalic";
            }
            else
            if (fontAttributes.HasFlag(FontAttributes.Bold))
            {
                style = "Bold";
            }
            else if (fontAttributes.HasFlag(FontAttributes.Italic))
            {
                style = "Italic";
            }
            return fontFamily + "-" + style + ".ttf";
        }
    }
}
