/*
 * Code-behind for a Xamarin.Forms page whose layout comes from its XAML.
 */
using Xamarin.Forms;

namespace Rendarel.UI.Views
{
	public partial class ArmillaView : Rendarel.UI.Views.BaseClasses.InitContentPage
	{
		public ArmillaView()
		{
			// Loads the paired XAML markup and builds the page's controls.
			InitializeComponent();
		}
	}
}
