/* INCLUDES **********************************************************/
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rendarel.UI.Views.BaseClasses;

/* PUBLIC CLASSES ****************************************************/
namespace Rendarel.UI.Views
{
  /// <summary>
  /// Warnings List View class
  /// </summary>
  [XamlCompilation(XamlCompilationOptions.Compile)]
  public partial class WarningsListView : InitContentPage
  {
    #region Public constructors
    /// <summary>
    /// inizialize the Warnings List View
    /// </summary>
    public WarningsListView()
    {
      InitializeComponent();
    }
    #endregion
    #region Private methods
    /// <summary>
    /// When select a item reset the row selected
    /// </summary>
    /// <param name="sender">the object sender</param>
    /// <param name="e">the event args</param>
    private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {
      // The Selection Just For Check
      warningList.SelectedItem = null;
    }
    #endregion
  }
}
