/*
 * Command that runs a delegate with the command parameter converted to T.
 */
using System;
using System.Windows.Input;

namespace ObvaVex.Components.Commands
{
    /// <summary>
    /// Represents a command that executes a delegate with a typed parameter
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        #region Fields / Attributes

        private readonly Action<T> execute;
        private readonly Func<T, bool> canExecute;

        #endregion

        #region Events

        public event EventHandler CanExecuteChanged;

        #endregion

        #region Constructors

        public DelegateCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        #endregion

        #region Methods

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(Convert(parameter));
        }
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
                execute(Convert(parameter));
        }
        /// <summary>
        /// Notifies that the result of CanExecute may have changed
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        private static T Convert(object parameter)
        {
            return parameter is T typed ? typed : parameter.ChangeType<T>();
        }

        #endregion
    }
}
