/*
 * Stand-in for the Android build of Xamarin.Essentials: web pages handed to the browser app,
 * through the Android stand-in.
 */
using System.Threading.Tasks;
using Android.Content;
using Application = Android.App.Application;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Opens web pages.
    /// </summary>
    public static class Browser
    {
        /// <summary>
        /// Asks the device to view <paramref name="uri"/> (the stand-in phone has no in-app browser
        /// tab: either mode hands it to the browser app), in a task of its own.
        /// </summary>
        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Application.Context.StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(uri)).SetFlags(ActivityFlags.NewTask));
            return Task.CompletedTask;
        }
    }
}
