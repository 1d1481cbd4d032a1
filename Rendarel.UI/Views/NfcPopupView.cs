/*
 * Declares a popup view that adds no members to its CustomPopupView base.
 */
using Xamarin.Forms;
using Rendarel.UI.Views.BaseClasses;

namespace Rendarel.UI.Views
{
    public class NfcPopupView : CustomPopupView
    {

        /// <summary>
        /// Any setup runs in the base constructor, which is called implicitly.
        /// </summary>
        public NfcPopupView()
        {
        }
    }
}
