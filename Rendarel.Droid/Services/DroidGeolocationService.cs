/*
 * Checks that both the GPS and network location providers are on. If either is off, it asks the
 * user through the dialog service whether to open the location settings screen.
 */
using Android.Content;
using Android.Locations;
using Applica.Resources;
using Rendarel.Services;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Services;
using Plugin.CurrentActivity;

namespace Rendarel.Droid.Services
{
    public class DroidGeolocationService : MobileGeolocationService
    {
        public override void EnsureLocationMode()
        {
            LocationManager locationMgr = (LocationManager)CrossCurrentActivity.Current.Activity.GetSystemService(Context.LocationService);
            if (!locationMgr.IsProviderEnabled(LocationManager.GpsProvider) || !locationMgr.IsProviderEnabled(LocationManager.NetworkProvider))
            {
                var dialogService = ObvaVex.IoC.Instance.Resolve<IDialogService>();
                // With both providers off, the enable request is shown; with only one off, the
                // high-precision request is shown. Each provider is queried again here rather than
                // reusing the first results.
                var messageSettings = (
                    title: ApplicaStrings.LocationService,
                    message: (!locationMgr.IsProviderEnabled(LocationManager.GpsProvider) && !locationMgr.IsProviderEnabled(LocationManager.NetworkProvider)) ?
                            ApplicaStrings.EnableLocationServiceRequest : ApplicaStrings.LocationServiceHighPrecisionRequest);

                var result = dialogService.ShowMessage(new DialogMessageSettings(messageSettings.message, messageSettings.title, DialogMessageType.Message, DialogButton.YesNo));

                // Only a Yes answer opens the system location settings; any other result leaves
                // the providers as they are.
                if (result == DialogResult.Yes)
                {
                    var intent = new Intent(Android.Provider.Settings.ActionLocationSourceSettings);
                    CrossCurrentActivity.Current.Activity.StartActivity(intent);
                }
            }
        }
    }
}
