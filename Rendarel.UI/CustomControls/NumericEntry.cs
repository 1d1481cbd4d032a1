/*
 * Entry subclass carrying plain display options that the constructor sets to defaults; none of
 * them is bindable.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    public class NumericEntry : Entry
    {
        public bool ShowLine { get; set; }

        public bool ShowShadow { get; set; }

        public bool SelectAllOnFocus { get; set; }

        public string HilightBackgroundColor { get; set; }

        public string Padding { get; set; }

        public NumericEntry()
        {
            ShowLine = true;
            ShowShadow = false;
            SelectAllOnFocus = false;

            // The highlight color starts as an empty string, while Padding starts as null.
            HilightBackgroundColor = string.Empty;
            Padding = null;
        }

    }
}
