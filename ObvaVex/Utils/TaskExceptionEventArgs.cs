/*
 * The exception that ended a piece of background work.
 */
using System;

namespace ObvaVex.Utils
{
    public class TaskExceptionEventArgs : EventArgs
    {
        public TaskExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        /// <summary>
        /// Gets the exception that ended the work
        /// </summary>
        public Exception Exception { get; }
    }
}
