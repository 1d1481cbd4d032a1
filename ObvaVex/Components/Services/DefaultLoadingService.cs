/*
 * Loading service over the LoadingViewModel: the running operation becomes the view model's
 * current operation and the view model appears (after the operation's delay, if it has one).
 * Operations nest: when one ends, the one that was running before it is shown again, and the view
 * model disappears when none is left. Suspend hides the screen while a dialog is up.
 */
using ObvaVex.Components.ViewModels;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents the loading service of the application
    /// </summary>
    public class DefaultLoadingService : ILoadingService
    {
        #region Fields / Attributes

        private readonly List<LoadingOperation> operations = new List<LoadingOperation>();
        private int suspendCount;

        #endregion

        #region Getter / Setters

        private LoadingViewModel ViewModel
        {
            get { return IoC.Instance.Resolve<LoadingViewModel>(); }
        }

        #endregion

        #region Methods

        public void ExecuteOperation(LoadingOperation operation, Action action)
        {
            lock (operations)
                operations.Add(operation);
            if (operation.Delay > 0)
                TaskUtils.DoActionDelayed(operation.Delay, Update, nameof(ExecuteOperation));
            else
                Update();
            try
            {
                action();
            }
            finally
            {
                operation.IsCompleted = true;
                lock (operations)
                    operations.Remove(operation);
                Update();
            }
        }
        public void ExecuteOperationAsync(LoadingOperation operation, Action action)
        {
            TaskUtils.DoAction(() => ExecuteOperation(operation, action), nameof(ExecuteOperationAsync));
        }
        public void Suspend()
        {
            lock (operations)
                suspendCount++;
            Update();
        }
        public void Resume()
        {
            lock (operations)
                suspendCount = Math.Max(0, suspendCount - 1);
            Update();
        }

        /// <summary>
        /// Shows the newest operation whose delay has passed, or hides the screen
        /// </summary>
        private void Update()
        {
            LoadingViewModel viewModel = ViewModel;
            lock (operations)
            {
                LoadingOperation current = operations.LastOrDefault();
                viewModel.CurrentOperation = current;
                if (current != null && suspendCount == 0)
                    viewModel.Appear();
                else if (viewModel.IsShown)
                    viewModel.Disappear();
            }
        }

        #endregion
    }
}
