/*
 * Drives the disclaimer page, where the user must tick acceptance before continuing. The Accept
 * command can run only while IsAccepted is true. Running it records the accepted disclaimer
 * version in the registry service and then shows the home page as the root page.
 */
using Rendarel.ViewModels.BaseClasses;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Resources;
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Rendarel.UI.ViewModels
{
    public class DisclaimerViewModel : BaseMobileNavigableViewModel
    {
        #region Private Fields

        private bool isAccepted;

        private readonly IRegistryService registryService = IoC.Instance.Resolve<IRegistryService>();

        private readonly DelegateCommand acceptCommand;

        #endregion

        #region Properties

        /// <summary>
        /// The setter raises CanExecuteChanged only when the value really changes. This is what
        /// lets the bound button enable or disable itself as the box is ticked and unticked.
        /// </summary>
        public bool IsAccepted
        {
            get => isAccepted;
            set
            {
                if (SetProperty(ref isAccepted, value))
                    acceptCommand.RaiseCanExecuteChanged();
            }
        }

        public ICommand Accept => acceptCommand;

        #endregion

        #region Constructors

        public DisclaimerViewModel()
        {
            // acceptCommand is created here, before any binding can happen, so the IsAccepted
            // setter can always call RaiseCanExecuteChanged on it.
            acceptCommand = new DelegateCommand(ExecuteContinue, AcceptCommandCanExecute);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Determina si se puede ejecutar el comando de aceptar
        /// </summary>
        private bool AcceptCommandCanExecute()
        {
            return isAccepted;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Writes the value 1 under the "EulaVersion" key before navigating. Setting
        /// ShowInChildPage to false makes home appear as a top-level page rather than as a child of
        /// this one.
        /// </summary>
        public void ExecuteContinue()
        {
            // Save disclaimer final version accepted
            registryService.TrySetValue("EulaVersion", 1);

            var homeViewModel = MasterPageViewModel.HomeViewModelFactory();
            homeViewModel.ShowInChildPage = false;
            homeViewModel.Appear();
        }

        #endregion
    }
}
