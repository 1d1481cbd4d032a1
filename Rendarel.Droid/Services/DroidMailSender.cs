/*
 * Opens the platform email composer with a multi-send intent that holds the recipients, subject,
 * body and any attachments, shared as content URIs. HTML bodies are converted to styled text
 * before they go into the intent.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Rendarel.Services.Contracts;
using Java.IO;
using Java.Lang;
using Plugin.CurrentActivity;
using System.Collections.Generic;

namespace Rendarel.Droid.Services
{
    public class DroidMailSender : IMailSender
    {
        public void ShowDraft(string subject, string body, bool html, string[] to, string[] cc, string[] bcc,
            IEnumerable<string> attachmentPaths = null)

        {
            var email = new Intent(Android.Content.Intent.ActionSendMultiple);
            email.SetType(html ? "text/html" : "text/plain");
            email.PutExtra(Android.Content.Intent.ExtraEmail, to);
            email.PutExtra(Android.Content.Intent.ExtraCc, cc);
            email.PutExtra(Android.Content.Intent.ExtraBcc, bcc);
            // A null subject becomes an empty string; the recipient arrays and the body are passed
            // as given.
            email.PutExtra(Android.Content.Intent.ExtraSubject, subject ?? string.Empty);
            if (html)
            {
                // API 24 adds the overload that takes flags, and this option separates paragraphs
                // with a single line break; older levels use the one-argument form.
                if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
                    email.PutExtra(Android.Content.Intent.ExtraText,
                        Android.Text.Html.FromHtml(body, Android.Text.FromHtmlOptions.SeparatorLineBreakParagraph));
                else
                    email.PutExtra(Android.Content.Intent.ExtraText, Android.Text.Html.FromHtml(body));
            }
            else
            {
                email.PutExtra(Android.Content.Intent.ExtraText, body);
            }

            if (attachmentPaths != null)
            {
                var uris = new List<IParcelable>();
                foreach (var path in attachmentPaths)
                {
                    // Each file is made world-readable and wrapped through the package's
                    // ".provider" FileProvider authority. A path that fails either step is skipped
                    // silently, so the draft may carry fewer attachments than requested.
                    try
                    {
                        File file = new File(path);
                        file.SetReadable(true, false);
                        uris.Add(FileProvider.GetUriForFile(CrossCurrentActivity.Current.Activity, CrossCurrentActivity.Current.Activity.ApplicationContext.PackageName + ".provider", file));
                    }
                    catch { }
                }
                email.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
            }

            CrossCurrentActivity.Current.Activity.StartActivity(email);
        }
    }
}
