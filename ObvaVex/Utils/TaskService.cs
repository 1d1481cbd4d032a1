/*
 * The task service of the app: it hands on each exception that ends background work run by
 * TaskUtils.
 */
using System;

namespace ObvaVex.Utils
{
    public class TaskService : ITaskService
    {
        public TaskService()
        {
            TaskUtils.ActionFailed += exception => UnhandledTaskException?.Invoke(this, new TaskExceptionEventArgs(exception));
        }

        public event EventHandler<TaskExceptionEventArgs> UnhandledTaskException;
    }
}
