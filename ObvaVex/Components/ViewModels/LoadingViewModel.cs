/*
 * Backs a loading screen. It holds the LoadingOperation being shown and offers a command that
 * marks an operation as canceled. Cancelling only sets the operation's IsCanceled flag, and
 * nothing here stops work that is already running, so whoever runs the operation has to read that
 * flag.
 */
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using System.Windows.Input;

namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Model view for current loading screen
    /// </summary>
    public class LoadingViewModel : BaseNavigableViewModel
    {
        #region Fields / Attributes

        private LoadingOperation currentOperation;
        private ICommand cmdCancelOperation;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets or sets a Loading operation
        /// </summary>
        public LoadingOperation CurrentOperation
        {
            get { return currentOperation; }
            set { SetProperty(ref currentOperation, value); }
        }
        /// <summary>
        /// Gets a Command that cancels the current operation
        /// </summary>
        public ICommand CmdCancelOperation
        {
            get
            {
                // Created on first read and reused afterwards, so bindings always get the same
                // command instance. The operation to cancel is the command parameter, not
                // CurrentOperation.
                return cmdCancelOperation ??
                    (cmdCancelOperation = new DelegateCommand<LoadingOperation>(CancelOperation));
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Cancels the specified operation, if possible
        /// </summary>
        /// <param name="operation">Operation to cancel</param>
        private void CancelOperation(LoadingOperation operation)
        {
            // A null parameter is ignored.
            if (operation != null)
                operation.IsCanceled = true;
        }

        #endregion
    }
}
