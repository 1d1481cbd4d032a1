/*
 * Button subclass adding an integer Radius, a plain property that raises no change notification.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    class CustomLoginButton : Button
    {
        public int Radius { get; set; }
        public CustomLoginButton()
        {

        }
    }
}
