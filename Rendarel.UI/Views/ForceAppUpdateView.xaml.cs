/*
 * Code-behind for a compiled XAML page that adds no behavior beyond its base page class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ForceAppUpdateView : Views.BaseClasses.InitContentPage
    {
        public ForceAppUpdateView()
        {
            // Builds the XAML-declared controls; they are unavailable until this runs.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
