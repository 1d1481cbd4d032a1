/*
 * Code-behind for a compiled XAML manuals list: a selected row goes to the bound view model's
 * ExecuteOpenPDF, then the selection is cleared.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rendarel.UI.ViewModels;

namespace Rendarel.UI.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualsListView : UI.Views.BaseClasses.InitContentPage
    {

        #region View model

        /// <summary>
        /// The cast throws if BindingContext is not a ManualsListViewModel.
        /// </summary>
        ManualsListViewModel ViewModel { get { return (ManualsListViewModel)BindingContext; } }

        #endregion

        #region Constructor

        public ManualsListView()
        {
            InitializeComponent ();
        }

        #endregion

        #region UI events

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection below raises this event again with a null item, which this
            // check skips.
            if(e.SelectedItem != null)
            {
                // Clearing afterwards lets the same row be selected again.
                ViewModel.ExecuteOpenPDF((ManualsListViewModel.ManualAdapter)e.SelectedItem);
                ((ListView)sender).SelectedItem = null; 
            }
        }

        #endregion
    }
}
