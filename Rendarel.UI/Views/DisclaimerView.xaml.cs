/*
 * Code-behind for a compiled XAML page that derives from InitContentPage.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisclaimerView : BaseClasses.InitContentPage
    {
        public DisclaimerView() {
            // Builds the XAML-defined content; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
