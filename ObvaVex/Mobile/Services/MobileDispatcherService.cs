/*
 * Runs delegates on the UI thread or off it, using the abstract CheckAccess to tell whether the
 * caller is already on the UI thread. The blocking UI methods queue the delegate with
 * Device.BeginInvokeOnMainThread and make the caller wait on a ManualResetEvent until it finishes.
 * ExecuteOnUiThreadAsync only queues the delegate. Every method runs the delegate inline when the
 * caller is already on the right thread.
 */
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using System;
using System.Threading;
using Xamarin.Forms;

namespace ObvaVex.Mobile.Services
{
    public abstract class MobileDispatcherService : IDispatcherService
    {
        public abstract bool CheckAccess();

        public void ExecuteOnUiThread(Action action)
        {
            // Running inline here is required: queuing the action and then waiting from the UI
            // thread would block the very thread that has to run it.
            if (CheckAccess())
            {
                action();
                return;
            }

            var handle = new ManualResetEvent(false);

            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    action();
                }
                finally
                {
                    // Set in finally so the waiting caller is released even when the action
                    // throws.
                    handle.Set();
                }
            });

            handle.WaitOne();
            handle.Dispose();
        }

        public void ExecuteOnBackgroundThread(Action action)
        {
            // A caller already off the UI thread runs the action inline; only UI-thread callers
            // are handed to TaskUtils.DoAction.
            if (CheckAccess() == false)
            {
                action();
                return;
            }

            TaskUtils.DoAction(action, "ExecuteOnBackgroundThread");
        }

        public T ExecuteOnUiThread<T>(Func<T> action)
        {
            T result = default(T);

            if (CheckAccess())
            {
                result = action();
            }
            else
            {
                var handle = new ManualResetEvent(false);

                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        result = action();
                    }
                    finally
                    {
                        handle.Set();
                    }
                });

                handle.WaitOne();
                handle.Dispose();
            }

            return result;
        }

        public void ExecuteOnUiThreadAsync(Action action)
        {
            if (CheckAccess())
            {
                action();
                return;
            }

            Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
        }
    }
}
