/*
 * Wraps the device's NFC adapter for the shared NFC manager base. It reports whether NFC hardware
 * exists and is on, and sends the user to system settings when NFC is off. Initialize must run
 * first because it fetches the adapter every other member reads. IsNfcEnabled reads the adapter
 * directly, so callers check IsNfcFeatureAvailable first, as Enable does.
 */
using Android.App;
using Android.Content;
using Android.Nfc;
using Android.OS;
using Rendarel.NFC;
using Applica.Resources;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Contracts;
using Plugin.CurrentActivity;

namespace Rendarel.Droid.Services
{
    public class DroidNFCManager : BaseNFCManager
    {
        private IIntentsLauncher IntentsLauncherActivity
        {
            get
            {
                // Acquires the current activity when requested, if it is not already cached
                if (intentsLauncherActivity == null)
                {
                    // The cast throws if the current activity does not implement IIntentsLauncher,
                    // and the cached reference is kept after that.
                    intentsLauncherActivity = (IIntentsLauncher)CrossCurrentActivity.Current.Activity;
                }

                return intentsLauncherActivity;
            }
        }

        private IIntentsLauncher intentsLauncherActivity;

        NfcAdapter nfcAdapter;

        public override bool IsNfcEnabled
        {
            get { return nfcAdapter.IsEnabled; }
        }

        public override bool IsNfcFeatureAvailable
        {
            get { return nfcAdapter != null; }
        }

        public DroidNFCManager() : base()
        {
        }

        private void EnsureNfcEnabled()
        {
            isNfcEnabled = CheckNFCAdapter();
            if (!isNfcEnabled)
            {
                // Opens the NFC settings screen. When the user returns, reader mode is re-enabled
                // and NFC is checked again; while NFC stays off, the settings screen opens once
                // more.
                this.IntentsLauncherActivity.StartAsyncActivity(
                    new Intent(Android.Provider.Settings.ActionNfcSettings),
                    (resultCode, resultIntent) =>
                    {
                        NFCSource.EnableReaderMode();
                        isNfcEnabled = CheckNFCAdapter();
                        if (!isNfcEnabled)
                        {
                            EnsureNfcEnabled();
                        }
                    }
                );
            }
        }

        private void DisableNFCReaderMode()
        {
			if (nfcAdapter != null)
			{
                try
                {
                    nfcAdapter.DisableReaderMode(CrossCurrentActivity.Current.Activity);
                }
                catch { }

                this.isNfcEnabled = false;
			}
		}

        private bool CheckNFCAdapter()
        {
            bool intNfcEnabled = true;

            if (nfcAdapter == null || !nfcAdapter.IsEnabled)
            {
                // The message is shown asynchronously and not awaited, so the check returns at
                // once.
                base.DialogService.ShowMessageAsync(new DialogMessageSettings(message: ApplicaStrings.EnableNFCMessage), 2000);
                intNfcEnabled = false;
            }

            return intNfcEnabled;
        }

        public bool Initialize(bool force)
        {
            nfcAdapter = NfcAdapter.GetDefaultAdapter(Android.App.Application.Context);

            // No adapter means no NFC hardware, which is reported as false. With an adapter
            // present, force decides whether to push the user toward settings.
            if (nfcAdapter == null)
                return false;

            if (!IsNfcFeatureAvailable)
            {
                return true;
            }

            if (force)
                EnsureNfcEnabled();

            return true;
        }

        public override void Enable()
        {
            if (IsNfcFeatureAvailable && !IsNfcEnabled)
            {
                CrossCurrentActivity.Current.Activity.StartActivity(
                    new Intent(Android.Provider.Settings.ActionWirelessSettings));
            }
        }

		protected override void OnDispose()
		{
			// Reader mode is turned off only while the adapter is on, and errors from the disable
			// call are swallowed inside DisableNFCReaderMode.
			if (nfcAdapter != null && nfcAdapter.IsEnabled)
				DisableNFCReaderMode();

            base.OnDispose();
		}
	}
}
