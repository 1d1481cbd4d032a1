/*
 * Receives the bind callbacks for FWUpdateService and copies the binder and bound flag onto the
 * DroidUpdateService that asked for the binding, then raises its own events so that object can
 * carry on. ServiceConnected fires even when the binder is not an UpdateServiceBinder; in that
 * case Binder is left as it was.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using System;

namespace Rendarel.Droid.Services
{
    internal class UpdateServiceConnection : Java.Lang.Object, IServiceConnection
    {
        private DroidUpdateService droidUpdateService;

        public event EventHandler<EventArgs> ServiceConnected;
        public event EventHandler<EventArgs> ServiceDisconnected;

        public UpdateServiceConnection(DroidUpdateService droidUpdateService)
        {
            this.droidUpdateService = droidUpdateService;
        }

        public void OnServiceConnected(ComponentName name, IBinder service)
        {
            // The cast succeeds only when the service runs in the same process, because only then
            // is the binder object passed directly.
            var updateServiceBinder = service as UpdateServiceBinder;
            if (updateServiceBinder != null)
            {
                droidUpdateService.Binder = updateServiceBinder;
                droidUpdateService.IsBound = true;
            }

            ServiceConnected?.Invoke(this, EventArgs.Empty);
        }

        public void OnServiceDisconnected(ComponentName name)
        {
            // The platform calls this only when the service's process dies unexpectedly, not on a
            // normal unbind.
            droidUpdateService.Binder.Dispose();
            droidUpdateService.Binder = null;
            droidUpdateService.IsBound = false;
            ServiceDisconnected?.Invoke(this, EventArgs.Empty);
        }
    }
}
