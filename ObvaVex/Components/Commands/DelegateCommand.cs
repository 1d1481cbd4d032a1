/*
 * Command that runs a delegate, optionally guarded by a can-execute delegate.
 */
using System;
using System.Windows.Input;

namespace ObvaVex.Components.Commands
{
    /// <summary>
    /// Represents a command that executes a delegate
    /// </summary>
    public class DelegateCommand : ICommand
    {
        #region Fields / Attributes

        private readonly Action execute;
        private readonly Func<bool> canExecute;

        #endregion

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion

        #region Constructors

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        #endregion

        #region Methods

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute();
        }
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute();
        }
        /// <summary>
        /// Notifies that the result of CanExecute may have changed
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
