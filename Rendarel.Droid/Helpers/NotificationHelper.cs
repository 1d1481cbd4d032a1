/*
 * Builds Android notification channels with default importance, public lock screen visibility and
 * a fixed light color; the one-argument overload reuses the channel id as the user-visible name.
 */
using Android.App;

namespace Rendarel.Droid.Helpers
{
    public class NotificationHelper
    {
        public static NotificationChannel CreateNotificationChannel(string channelId)
        {
            return CreateNotificationChannel(channelId, channelId);
        }

        public static NotificationChannel CreateNotificationChannel(string channelId, string channelName)
        {
            return new NotificationChannel(channelId, channelName, NotificationImportance.Default)
            {
                LightColor = Application.Context.GetColor(Android.Resource.Color.HoloBlueBright),
                LockscreenVisibility = Android.App.NotificationVisibility.Public
            };
        }
    }
}
