/*
 * The credits: a tapped row opens its licence.
 */
using Rendarel.UI.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditsView : BaseClasses.InitContentPage
    {
        public CreditsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only CreditAdapter rows react; any other selection, including the null raised when the
        /// selection is cleared below, fails the type test and is ignored.
        /// </summary>
        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is CreditsViewModel.CreditAdapter adapter)
            {
                ((ListView)sender).SelectedItem = null;
                // The selection is cleared before the await, so the row loses its highlight while
                // the licence opens and can be tapped again.
                await adapter.OnClick();
            }
        }
    }
}
