/*
 * Label subclass adding a plain integer MaxLine that starts at one and raises no change
 * notification.
 */
using Xamarin.Forms;

namespace Rendarel.UI.CustomControls
{
    public class CustomLabel : Label
    {
        public int MaxLine { get; set; } = 1;
        public CustomLabel()
        {

        }
    }
}
