using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public class NfcPopupView : CustomPopupView
    {

        public NfcPopupView()
        {
        }
    }
}
