/*
 * Backs a forced-update page whose single command sends the user to the app store.
 */
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.Contracts;
using ObvaVex.Components.Commands;
using System.Windows.Input;

namespace Rendarel.UI.ViewModels
{
	public class ForceAppUpdateViewModel : BaseMobileNavigableViewModel
	{
		#region Private Fields

		private ICommand cmdUpdate;

		#endregion

		#region Properties

		/// <summary>
		/// The command is created lazily on first read and cached after that.
		/// </summary>
		public ICommand CmdUpdate => cmdUpdate ?? (cmdUpdate = new DelegateCommand(() => UpdateApp()));

		#endregion

		#region Private Methods

		private void UpdateApp()
		{
			// If no store service resolves, the null-conditional call does nothing.
			IoC.Instance.Resolve<IStoreService>()?.NavigateToStore();
		}

		#endregion

		#region Constructors

		public ForceAppUpdateViewModel()
		{
			
		}

		#endregion
	}
}
