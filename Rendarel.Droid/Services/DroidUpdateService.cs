/*
 * Starts a firmware update by binding to FWUpdateService. When the binding connects, it calls the
 * service's update method while holding a partial wake lock, so the CPU keeps running with the
 * screen off. UpdateServiceConnection fills Binder and IsBound before it raises ServiceConnected,
 * so the handler can use Binder. The wake lock is released after onFinish returns, even if
 * onFinish throws.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using Plugin.CurrentActivity;
using System;
using PathUtils = ObvaVex.Utils.PathUtils;
using ZipUtils = ObvaVex.Compression.ZipUtils;

namespace Rendarel.Droid.Services
{
    public class DroidUpdateService : IUpdateService
    {
        public UpdateServiceBinder Binder { get; set; }

        public bool IsBound { get; set; }

        public void Update(MobileWorkspace mobileWorkspace, Action<string> onFinish, string filePath, LoadingOperation operation)
        {
            var activity = CrossCurrentActivity.Current.Activity;

            PowerManager mgr = (PowerManager)activity.GetSystemService(Context.PowerService);
            // The wake lock is tagged with the class name.
            var wlock = mgr.NewWakeLock(WakeLockFlags.Partial, nameof(DroidUpdateService));

            var updateServiceIntent = new Intent(activity, typeof(FWUpdateService));

            UpdateServiceConnection updateServiceConnection = new UpdateServiceConnection(this);
            updateServiceConnection.ServiceConnected += (sender, e) =>
            {

                // The lock is acquired only once the connection is made, so a bind that never
                // connects never holds it.
                wlock.Acquire();
                Binder?.Service?.ExecuteUpdateAsync(mobileWorkspace, (s) =>
                {
                    try
                    {
                        onFinish?.Invoke(s);
                    }
                    finally
                    {
                        wlock.Release();
                        activity.UnbindService(updateServiceConnection);
                    }
                }, filePath, operation);
            };
            // AutoCreate starts the service if it is not running; binding completes asynchronously
            // and the update begins in the ServiceConnected handler.
            activity.BindService(updateServiceIntent, updateServiceConnection, Bind.AutoCreate);
        }

    }
}
