/*
 * Subclasses the Xamarin.Forms Button without adding any state or behavior.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    public  class CustomButton : Button
    {
        public CustomButton()
        {

        }
    }
}
