/*
 * Binder that gives bound clients a direct reference to the running FWUpdateService instance.
 */
using Android.OS;

namespace Rendarel.Droid.Services
{
    public class UpdateServiceBinder : Binder
    {
        public FWUpdateService Service { get; }

        public UpdateServiceBinder(FWUpdateService service)
        {
            Service = service;
        }
    }
}
