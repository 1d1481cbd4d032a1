/*
 * Dispatcher that performs no thread switching. It reports the calling thread as the UI thread and
 * runs actions inline; only the asynchronous variant is passed on to TaskUtils.
 */
using ObvaVex.Utils;
using System;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents the default dispatcher service
    /// </summary>
    public class DefaultDispatcherService : IDispatcherService
    {
        #region IDispatcherService

        /// <summary>
        /// Checks if the current thread has access to the primary UI thread
        /// </summary>
        /// <returns>True if the current thread is the UI thread; otherwise false</returns>
        public bool CheckAccess()
        {
            // Always true, so code that checks for UI access before dispatching runs on the
            // calling thread.
            return true;
        }
        /// <summary>
        /// Executes the specified action on a background thread in a synchronous call
        /// </summary>
        /// <param name="action">Action to execute</param>
        public void ExecuteOnBackgroundThread(Action action)
        {
            // The action runs on the calling thread and blocks until it finishes, and its
            // exceptions reach the caller.
            action();
        }
        /// <summary>
        /// Executes the specified action on the UI thread in a synchronous call
        /// </summary>
        /// <param name="action">Action to execute</param>
        public void ExecuteOnUiThread(Action action)
        {
            action();
        }
        /// <summary>
        /// Executes the specified function on the UI thread in a synchronous call
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <param name="action">Action to execute</param>
        public T ExecuteOnUiThread<T>(Func<T> action)
        {
            return action();
        }
        /// <summary>
        /// Executes the specified action on the UI thread in an asynchronous call
        /// </summary>
        /// <param name="action">Action to execute</param>
        public void ExecuteOnUiThreadAsync(Action action)
        {
            // The action is passed to TaskUtils.DoAction together with a label naming this method;
            // how and where it runs is up to that helper.
            TaskUtils.DoAction(action, "ExecuteOnUiThreadAsync");
        }

        #endregion
    }
}
