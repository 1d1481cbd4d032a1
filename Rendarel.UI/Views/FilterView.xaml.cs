/*
 * Xamarin.Forms page with a categories list whose selection is cleared after every tap.
 */
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
    public partial class FilterView : BaseClasses.InitContentPage
    {
        public FilterView()
        {
            InitializeComponent();
        }

        private void CategoriesListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Setting this to null removes the tapped row's selected highlight.
            categoriesListView.SelectedItem = null;
        }
    }
}
