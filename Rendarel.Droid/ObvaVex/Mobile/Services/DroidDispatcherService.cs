/*
 * Reports whether the caller is on the Android main thread by comparing the current looper with
 * the main looper.
 */
using Android.OS;
using ObvaVex.Components.Services;

namespace ObvaVex.Mobile.Services
{
    public class DroidDispatcherService : MobileDispatcherService
    {
        public override bool CheckAccess()
        {
            return Looper.MyLooper() == Looper.MainLooper;
        }
    }
}
