/*
 * Runs long operations behind a loading screen, which a dialog can suspend while it is up.
 */
using System;

namespace ObvaVex.Components.Services
{
    public interface ILoadingService
    {
        /// <summary>
        /// Runs the action while the operation is shown, and waits for it
        /// </summary>
        void ExecuteOperation(LoadingOperation operation, Action action);
        /// <summary>
        /// Runs the action in the background while the operation is shown
        /// </summary>
        void ExecuteOperationAsync(LoadingOperation operation, Action action);
        /// <summary>
        /// Hides the loading screen until Resume
        /// </summary>
        void Suspend();
        /// <summary>
        /// Shows the loading screen again
        /// </summary>
        void Resume();
    }
}
