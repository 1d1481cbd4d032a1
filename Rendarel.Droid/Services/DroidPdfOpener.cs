/*
 * Opens a PDF in another app by wrapping its path in a content URI from the package's FileProvider
 * and granting read access through a view intent. If no app can handle it, a toast is shown.
 */
using Android.App;
using Android.Content;
using Android.Support.V4.Content;
using Android.Widget;
using Applica.Resources;
using Rendarel.Services.Contracts;
using Java.IO;
using Plugin.CurrentActivity;
using System;
using Android.Net;

namespace Rendarel.Droid.Services
{
    public class DroidPdfOpener : IPdfOpener
    {
        public void OpenPDF(string filePath)
        {
            File file = new File(filePath);
            Android.Net.Uri uri = FileProvider.GetUriForFile(CrossCurrentActivity.Current.Activity, CrossCurrentActivity.Current.Activity.ApplicationContext.PackageName + ".provider", file);
            Intent intent = new Intent(Intent.ActionView);
            intent.SetDataAndType(uri, "application/pdf");
            // SetFlags replaces any existing flags rather than adding to them, so these two flags
            // are the only ones set.
            intent.SetFlags(ActivityFlags.GrantReadUriPermission | ActivityFlags.ClearTop);
            
            try
            {
                CrossCurrentActivity.Current.Activity.StartActivity(intent);
            }
            catch (ActivityNotFoundException)
            {
                Toast.MakeText(CrossCurrentActivity.Current.Activity, string.Format(ApplicaStrings.NoApplicationsAvailableForTYPE, ".pdf"), ToastLength.Long).Show();
            }
        }
    }
}
