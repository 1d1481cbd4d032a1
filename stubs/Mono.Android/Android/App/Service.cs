/*
 * Stand-in for Mono.Android (not served by any registry here): a service of the app.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;

namespace Android.App
{
    /// <summary>
    /// A component that works without a screen: bound by clients, or run in the foreground with a
    /// notification. The device runs one instance of each service of the app.
    /// </summary>
    public abstract class Service : Context
    {
        #region Fields

        private static readonly Dictionary<Type, Service> running = new Dictionary<Type, Service>();
        private int foregroundId;

        #endregion

        #region Methods

        /// <summary>
        /// Called when a client binds the service; gives the binder the client talks to.
        /// </summary>
        public abstract IBinder OnBind(Intent intent);

        /// <summary>
        /// Called when the service is created.
        /// </summary>
        public virtual void OnCreate()
        {
        }

        /// <summary>
        /// Called when the service is started with an intent.
        /// </summary>
        public virtual StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId) => StartCommandResult.Sticky;

        /// <summary>
        /// Runs the service in the foreground, showing <paramref name="notification"/> under <paramref name="id"/>
        /// while it does (refused, like any notification, without a small icon).
        /// </summary>
        public void StartForeground(int id, Notification notification)
        {
            ((NotificationManager)GetSystemService(NotificationService)).Notify(id, notification);
            foregroundId = id;
        }

        /// <summary>
        /// Leaves the foreground, removing the notification when <paramref name="removeNotification"/>.
        /// </summary>
        public void StopForeground(bool removeNotification)
        {
            if (removeNotification && foregroundId != 0)
                ((NotificationManager)GetSystemService(NotificationService)).Cancel(foregroundId);
            foregroundId = 0;
        }

        /// <summary>
        /// The running service of <paramref name="type"/>, created first when <paramref name="create"/> (else null).
        /// </summary>
        internal static Service Running(Type type, bool create)
        {
            Service service;
            lock (running)
            {
                if (running.TryGetValue(type, out service) || !create)
                    return service;
                service = (Service)Activator.CreateInstance(type);
                running[type] = service;
            }
            service.OnCreate();
            return service;
        }

        /// <summary>
        /// Ends the running service of <paramref name="type"/>, if any, taking it out of the foreground.
        /// </summary>
        internal static void Stop(Type type)
        {
            Service service;
            lock (running)
                if (!running.TryGetValue(type, out service) || !running.Remove(type))
                    return;
            service.StopForeground(true);
        }

        #endregion
    }
}
