/*
 * The launcher activity shows the splash layout for half a second and then starts MainActivity. It
 * also declares the NFC tech-discovered filter, so a matching tag can launch the app through this
 * screen.
 */
using Android.App;
using Android.Content;
using System.Threading.Tasks;
using Android.OS;
using Android.Support.V7.App;

namespace Rendarel.Droid
{
    [Activity(Label = "Controlla", Icon = "@drawable/app_icon", Theme = "@style/SplashTheme", MainLauncher = true, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, NoHistory = true, ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    [MetaData(Android.Nfc.NfcAdapter.ActionTechDiscovered, Resource = "@xml/nfc_tech_filter")]
    [IntentFilter(new[] { Android.Nfc.NfcAdapter.ActionTechDiscovered }, Label = "Controlla", Icon = "@drawable/app_icon")]
    public class SplashScreen : AppCompatActivity
    {
        protected async override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.SplashScreen);
            // Because of NoHistory, this activity leaves the back stack once MainActivity starts,
            // so the back button does not return to the splash screen.
            await Task.Delay(500);
            StartActivity(new Intent(this, typeof(MainActivity)));
        }
    }
}
