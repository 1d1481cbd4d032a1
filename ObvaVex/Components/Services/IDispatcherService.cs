/*
 * Runs delegates on the UI thread or off it.
 */
using System;

namespace ObvaVex.Components.Services
{
    public interface IDispatcherService
    {
        /// <summary>
        /// Gets if the caller is on the UI thread
        /// </summary>
        bool CheckAccess();
        void ExecuteOnBackgroundThread(Action action);
        void ExecuteOnUiThread(Action action);
        T ExecuteOnUiThread<T>(Func<T> action);
        void ExecuteOnUiThreadAsync(Action action);
    }
}
