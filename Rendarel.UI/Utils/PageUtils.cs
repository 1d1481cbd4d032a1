/*
 * Applies platform-specific layout adjustments to Xamarin.Forms pages.
 */
using Rendarel.Utils;
using Xamarin.Forms;

using ObvaVex.Commissioning;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Utils;
using Rendarel.Services.Atvise;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.UI.Views;
using Rendarel.UI.ViewModels;

namespace Rendarel.UI.Utils
{
    public static class PageUtils
    {
        /// <summary>
        /// Only on iOS, adds a 20-unit top padding; other platforms keep the page unchanged.
        /// </summary>
        public static void SetTargetPlatformConstrains(Page page)
        {
            // To not intersect the status bar
            if (Device.RuntimePlatform == Device.iOS)
                page.Padding = new Thickness(0, 20, 0, 0);
        }
    }
}
