/*
 * Runs work in the background. An exception in background work is written to the trace with the
 * work's name instead of being lost with its task.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace ObvaVex.Utils
{
    public static class TaskUtils
    {
        /// <summary>
        /// Raised with the exception that ends an action run in the background (see TaskService)
        /// </summary>
        internal static event Action<Exception> ActionFailed;

        /// <summary>
        /// Runs the action in the background
        /// </summary>
        public static Task DoAction(Action action, string name = null)
        {
            return DoAction(action, CancellationToken.None, name);
        }
        /// <summary>
        /// Runs the action in the background, unless the token is already canceled
        /// </summary>
        public static Task DoAction(Action action, CancellationToken token, string name = null)
        {
            return Task.Run(() => Run(action, name), token);
        }
        /// <summary>
        /// Runs the function in the background and gives its result (default on an exception)
        /// </summary>
        public static Task<T> DoAction<T>(Func<T> function, string name = null)
        {
            return Task.Run(() =>
            {
                T result = default(T);
                Run(() => result = function(), name);
                return result;
            });
        }
        /// <summary>
        /// Runs the action in the background once the delay has fully passed
        /// </summary>
        public static Task DoActionDelayed(int milliseconds, Action action, string name = null)
        {
            var clock = Stopwatch.StartNew();
            return Task.Delay(Math.Max(0, milliseconds)).ContinueWith(task =>
            {
                // The timer counts whole milliseconds and may end a fraction of one early
                Delay(milliseconds - (int)clock.ElapsedMilliseconds);
                Run(action, name);
            });
        }
        /// <summary>
        /// Blocks the calling thread for a time
        /// </summary>
        public static void Delay(int milliseconds)
        {
            Thread.Sleep(Math.Max(0, milliseconds));
        }

        private static void Run(Action action, string name)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{name}: {ex}");
                ActionFailed?.Invoke(ex);
            }
        }
    }
}
