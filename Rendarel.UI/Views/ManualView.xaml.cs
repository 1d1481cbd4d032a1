/*
 * Code-behind for a compiled XAML page built on InitContentPage; it only loads its XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Rendarel.UI.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualView : UI.Views.BaseClasses.InitContentPage
    {
        #region Constructor

        public ManualView ()
		{
			InitializeComponent ();
		}

        #endregion
    }
}
