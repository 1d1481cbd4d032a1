/*
 * The information screen: a tapped row runs its action (the credits).
 */
using Rendarel.UI.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InfoView : BaseClasses.InitContentPage
    {
        public InfoView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing SelectedItem below raises this handler again with a null item, which the type
        /// test skips.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is InfoViewModel.InfoAdapter adapter)
            {
                // OnClick may be null, and then the tap only clears the highlight; clearing it
                // afterwards lets the same row be tapped again.
                adapter.OnClick?.Invoke();
                ((ListView)sender).SelectedItem = null;
            }
        }
    }
}
