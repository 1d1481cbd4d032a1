/*
 * Tells of the exceptions that escape background work, which no caller waits for.
 */
using System;

namespace ObvaVex.Utils
{
    public interface ITaskService
    {
        /// <summary>
        /// Raised when background work (see TaskUtils) ends with an exception
        /// </summary>
        event EventHandler<TaskExceptionEventArgs> UnhandledTaskException;
    }
}
