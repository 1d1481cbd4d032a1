/*
 * Points the inherited web view at a local HTML manual, either its index page or a bookmarked
 * anchor in one file. It also wraps the base loading state in the mobile dialog's show and hide
 * calls.
 */
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Utils;

namespace Rendarel.UI.ViewModels
{
	public class HtmlManualViewModel : WebContentViewModel
    {
		#region Public Methods

		public void UpdateUrl(string path)
		{
			WebContentUrl = "file://" + PathUtils.Combine(path, "index.htm");

			ManageWebService = false;
		}

		public void UpdateUrl(string filePath, string bookmark)
		{
			// The bookmark is appended as a URL fragment, so the page opens at that anchor.
			WebContentUrl = "file://" + filePath + "#" + bookmark;

			ManageWebService = false;
		}

		#endregion

		#region Public Methods

		public override void ShowLoading()
		{
			(IoC.Instance.Resolve<IDialogService>() as IMobileDialogService)?.ShowDialog();

			base.ShowLoading();
		}

		public override void HideLoading()
		{
			base.HideLoading();

			(IoC.Instance.Resolve<IDialogService>() as IMobileDialogService)?.HideDialog();
		}

		#endregion
	}
}
