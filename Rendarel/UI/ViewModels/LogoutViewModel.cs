/*
 * Asks the user to confirm disconnecting and closes the mobile workspace only if they choose OK.
 */
using Applica.Resources;
using Rendarel.ViewModels.BaseClasses;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Contracts;

namespace Rendarel.UI.ViewModels
{
	public class LogoutViewModel : BaseMobileNavigableViewModel
	{
		#region Public Methods

		public void Logout()
		{
			// Cancel, or any result other than OK, leaves the workspace open.
			if (DialogService.ShowMessage(
				new DialogMessageSettings(ApplicaStrings.DisconnectRequest, ApplicaStrings.Warning, DialogMessageType.Warning, DialogButton.OKCancel)) == DialogResult.OK)
			{
				MobileWorkspace.Close();
			}
		}

		#endregion
	}
}
