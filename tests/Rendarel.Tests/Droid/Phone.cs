/*
 * Test helper: the phone's launcher. Start ends the app if it runs (a new start of its process), then
 * starts it as a tap on its icon does: SplashScreen, then MainActivity, which loads the Forms app.
 */
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Plugin.CurrentActivity;
using Rendarel.Droid;

namespace Rendarel.Tests.Droid
{
    public static class Phone
    {
        /// <summary>Starts the app, the phone's shared storage in the folder; gives its main activity once it is shown.</summary>
        public static MainActivity Start(string storage)
        {
            FormsFixture.Init();
            Stop();
            Android.OS.Environment.ExternalStoragePath = storage;
            Application.Context.StartActivity(new Intent(Application.Context, typeof(SplashScreen)).SetAction(Intent.ActionMain));
            if (!SpinWait.SpinUntil(() => CrossCurrentActivity.Current.Activity is MainActivity, 20000))
                throw new TimeoutException("The app did not start");
            Xamarin.Forms.Device.InvokeOnMainThreadAsync(() => { }).Wait(); // its start ends on the UI thread
            return (MainActivity)CrossCurrentActivity.Current.Activity;
        }

        /// <summary>Ends every activity of the app's task.</summary>
        public static void Stop() => new Activity().FinishAffinity();
    }
}
