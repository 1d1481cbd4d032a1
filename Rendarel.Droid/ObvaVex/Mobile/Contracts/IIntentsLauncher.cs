using System;
using Android.App;
using Android.Content;

namespace ObvaVex.Mobile.Contracts
{
    public interface IIntentsLauncher
    {
        /// <summary>
        /// Starts an activity for result and blocks the current thread waiting for the activity completion
        /// </summary>
        /// <param name="intent">The Intent to start</param>
        /// <returns>The result data of the activity to be started. The value will be null if the activity returned Result.Canceled</returns>
        Intent StartActivityWaitForResult(Intent intent);

        /// <summary>
        /// Starts the activity defined by <paramref name="intent"/>, notifying <paramref name="actionOnCompleted"/> when the
        /// activity completes along with the result code of the activity execution and the intent result data.
        /// </summary>
        /// <param name="intent">The intent to start</param>
        /// <param name="actionOnCompleted">
        /// The method that will be invoked with the result code of the activity execution and the intent result data 
        /// when the activity completes
        /// </param>
        void StartAsyncActivity(Intent intent, Action<Result, Intent> actionOnCompleted);
    }
}
