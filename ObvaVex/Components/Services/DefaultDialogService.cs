/*
 * Base dialog service whose members are all virtual and return fixed defaults without showing
 * anything, so a derived class overrides only the dialogs it supports. It keeps the dispatcher and
 * loading services given at construction. ExecuteForeground combines the two to run a dialog call
 * on the UI thread while the loading screen is suspended.
 */
using ObvaVex.Components.ViewModels;
using System;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents the default dialog service
    /// </summary>
    public class DefaultDialogService : DisposableEntity, IDialogService
    {
        #region Getter / Setters

        /// <summary>
        /// Gets the dispatcher service
        /// </summary>
        public IDispatcherService DispatcherService { get; private set; }
        /// <summary>
        /// Gets the loading service
        /// </summary>
        public ILoadingService LoadingService { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new dialog service
        /// </summary>
        /// <param name="dispatcherService">Dispatcher service</param>
        /// <param name="loadingService">Loading service</param>
        public DefaultDialogService(IDispatcherService dispatcherService, ILoadingService loadingService)
        {
            // Stored without null checks; ExecuteForeground needs both services to be non-null.
            DispatcherService = dispatcherService;
            LoadingService = loadingService;
         }

        #endregion

        #region Methods

        /// <summary>
        /// The defaults differ by member. BrowseFile and SelectInput return null, BrowseFolder and
        /// SaveFile return an empty string, RequestInteger returns 0 rather than null, and
        /// ShowMessage returns DialogResult.None.
        /// </summary>
        public virtual string[] BrowseFile(DialogFileSettings settings)
        {
            return null;
        }
        public virtual string BrowseFolder(string defaultFolderName = null)
        {
            return String.Empty;
        }
        public virtual void HideNotification()
        {
        }
        public virtual string RequestInput(DialogInputSettings settings)
        {
            return null;
        }
        public virtual int? RequestInteger(DialogInputIntegerSettings settings)
        {
            return 0;
        }
        public virtual string SaveFile(DialogFileSettings settings)
        {
            return String.Empty;
        }
        public virtual string[] SelectInput(DialogInputSettings settings)
        {
            return null;
        }
        public virtual DialogResult ShowMessage(DialogMessageSettings settings)
        {
            return DialogResult.None;
        }
        public virtual void ShowMessageAsync(DialogMessageSettings settings, int timeoutMilliseconds = 2000)
        {
        }
        public virtual IDialog NonModalShowMessage(DialogMessageSettings settings)
        {
            return null;
        }
        public virtual void ShowNotification(DialogMessageSettings settings)
        {
        }

        #endregion

        #region Privates

        /// <summary>
        /// Executes the specified function and suspends the loading service
        /// </summary>
        /// <typeparam name="T">Return type</typeparam>
        /// <param name="operation">Operation to execute</param>
        /// <returns>Operation result</returns>
        protected T ExecuteForeground<T>(Func<T> operation)
        {
            // Runs synchronously through the dispatcher and returns the operation's result. Resume
            // is in the finally block, so the loading service is resumed even when the operation
            // throws; the exception then reaches the caller instead of default(T).
            return DispatcherService.ExecuteOnUiThread(() =>
            {
                T ret = default(T);
                try
                {
                    // Suspend is inside the try, so Resume runs even if Suspend itself throws.
                    LoadingService.Suspend();
                    ret = operation();
                }
                finally
                {
                    LoadingService.Resume();
                }
                return ret;
            });
        }

        #endregion
    }
}
