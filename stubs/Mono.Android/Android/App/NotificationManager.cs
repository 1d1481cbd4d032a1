/*
 * Stand-in for Mono.Android (not served by any registry here): the notification manager.
 */
using System;
using System.Collections.Generic;

namespace Android.App
{
    /// <summary>
    /// The device's notification manager (the system service "notification"): it keeps the
    /// channels and the notifications it is given.
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        #region Fields

        private readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        private readonly Dictionary<int, Notification> notifications = new Dictionary<int, Notification>();

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the notifications shown now, by id.
        /// </summary>
        public IReadOnlyDictionary<int, Notification> ActiveNotifications
        {
            get { lock (notifications) return new Dictionary<int, Notification>(notifications); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates the channel (a channel of an id that exists already keeps its settings).
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels)
                if (!channels.ContainsKey(channel.Id))
                    channels[channel.Id] = channel;
        }

        /// <summary>
        /// The channel <paramref name="channelId"/>, or null.
        /// </summary>
        public NotificationChannel GetNotificationChannel(string channelId)
        {
            lock (channels)
                return channels.TryGetValue(channelId, out var channel) ? channel : null;
        }

        /// <summary>
        /// Shows <paramref name="notification"/> under <paramref name="id"/>, in place of the one
        /// shown under that id; a notification without a small icon is refused.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            if (notification.SmallIcon == 0)
                throw new ArgumentException("Invalid notification (no valid small icon)", nameof(notification));
            lock (notifications)
                notifications[id] = notification;
        }

        /// <summary>
        /// Removes the notification shown under <paramref name="id"/>.
        /// </summary>
        public void Cancel(int id)
        {
            lock (notifications)
                notifications.Remove(id);
        }

        #endregion
    }
}
