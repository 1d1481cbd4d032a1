/*
 * The changes to write before they go to the device.
 */
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangesListView : BaseClasses.InitContentPage
    {
        public ChangesListView()
        {
            InitializeComponent();
        }
    }
}
