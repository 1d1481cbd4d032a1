/*
 * Code-behind for a package list page that subscribes to the view model's RefreshEnd while visible
 * to stop the list's refresh indicator, starts loading the list on appearing, clears selections,
 * and sends cell button clicks to a context-menu service with the tapped package's actions.
 */
using System;
using ObvaVex;
using Rendarel.UI.Services;
using Rendarel.UI.ViewModels;
using Rendarel.ViewModels.DataModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rendarel.UI.Views.BaseClasses;

namespace Rendarel.UI.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PacketsManagerView : InitContentPage
	{
		PacketsManagerViewModel ViewModel => (PacketsManagerViewModel)BindingContext;

		public PacketsManagerView()
		{
			InitializeComponent();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			// Subscribing before InitListAsync lets this handler catch the end of that first load,
			// and unsubscribing on disappearing keeps repeat appearances from adding duplicate
			// handlers.
			ViewModel.RefreshEnd += ViewModel_RefreshEnd;
			ViewModel.InitListAsync();
		}

		protected override void OnDisappearing()
		{
			ViewModel.RefreshEnd -= ViewModel_RefreshEnd;
			base.OnDisappearing();
		}

		void ViewModel_RefreshEnd(object sender, EventArgs e)
		{
			PackageList?.EndRefresh();
		}

		void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// Non visualizza l'elemento selezionato in quanto il click deve aprire il menu contestuale
			((ListView)sender).SelectedItem = null;
		}

		private void CustomViewCell_Clicked(object sender, EventArgs e)
		{
			// Gestisce il click sul pulsante del menu contestuale rapido			
			var SelectedPackage = (sender as View).BindingContext as ManifestPackageAdapter;
			// The menu actions come from the package's own GetMenuActions delegate, and null is
			// passed when that delegate is unset.
			IoC.Instance.Resolve<IContextMenuService>().ShowContextMenu(SelectedPackage, sender as View, SelectedPackage.GetMenuActions?.Invoke(SelectedPackage));
		}
	}
}
