/*
 * Opens the app's own listing in the device's store app, using a market URI built from the current
 * activity's package name.
 */
using Android.App;
using Android.Content;
using Android.Net;
using ObvaVex.Commissioning.Contracts;
using Plugin.CurrentActivity;

namespace Rendarel.Droid.Services
{
    public class DroidStoreService : IStoreService
    {
        public void NavigateToStore()
        {
            var activity = CrossCurrentActivity.Current.Activity as Activity;
            var intent = new Intent(Intent.ActionView, Uri.Parse("market://details?id=" + activity.PackageName));
            try
            {
                activity.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                // No installed app can open the store listing.
            }
        }
    }
}
