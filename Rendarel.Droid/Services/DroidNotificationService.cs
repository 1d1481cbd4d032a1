/*
 * Posts a system notification that opens MainActivity when tapped, and can carry a landing page
 * for it to show. Notify uses the current activity as context. The static NativeNotify also serves
 * callers with their own context, such as the background update job.
 */
using Android.App;
using Android.Content;
using Rendarel.Services.Contracts;
using Rendarel.Droid.Helpers;
using Plugin.CurrentActivity;
using System.Collections.Generic;
using Android.OS;

namespace Rendarel.Droid.Services
{
    public class DroidNotificationService : INotificationService
    {
        public void Notify(string title, int id, Dictionary<string, string> args)
        {
            NativeNotify(CrossCurrentActivity.Current.Activity, title, id, args);
        }

        public static void NativeNotify(Context context, string title, int id, Dictionary<string, string> args)
        {
            Intent intent = new Intent(context, typeof(MainActivity));

            // With the landing-page key, the intent gets the show-page action and the page name as
            // an extra. args must not be null.
            if(args.ContainsKey("NotificationLandingPageKey"))
            {
                intent.SetAction("ShowPageAction");
                intent.PutExtra("com.pribero.rootpage", args["NotificationLandingPageKey"]);
            }

            PendingIntent pendingIntent;
            // The notification id is also the request code, so UpdateCurrent refreshes the extras
            // of the pending intent already made for that id.
            pendingIntent = PendingIntent.GetActivity(context, id, intent, PendingIntentFlags.UpdateCurrent);
            NotificationManager manager = context.GetSystemService(Context.NotificationService) as NotificationManager;

            Notification.Builder builder = null;
            // API 26 and above require a channel; the id's text is used as the channel id, so each
            // notification id gets its own channel.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                if(manager != null)
                    manager.CreateNotificationChannel(NotificationHelper.CreateNotificationChannel(id.ToString()));
                builder = new Notification.Builder(context, id.ToString());
            } else
            {
                builder = new Notification.Builder(context);
            }

            var notification = builder.SetContentIntent(pendingIntent)
                   .SetSmallIcon(Android.Resource.Drawable.StatSysWarning)
                   .SetContentTitle(title)
                   .SetAutoCancel(true)
                   .Build();

            if (manager != null)
                manager.Notify(id, notification);
		}
    }
}
