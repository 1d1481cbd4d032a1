/*
 * Stand-in for the Android build of Xamarin.Essentials (the package serves only its throwing
 * netstandard build off a phone): connectivity, told by the Android stand-in's connectivity broadcast.
 */
using System;
using Android.Content;
using Android.Net;
using Application = Android.App.Application;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's connectivity: <see cref="ConnectivityChanged"/> is raised at each connectivity
    /// broadcast while it has handlers.
    /// </summary>
    public static class Connectivity
    {
        #region Fields

        private static readonly object gate = new object();
        private static EventHandler<ConnectivityChangedEventArgs> changed;
        private static Receiver receiver;

        #endregion

        #region Events

        /// <summary>
        /// Raised when the device joins or leaves a network; the first handler registers the
        /// receiver of the connectivity broadcast, the last one removed unregisters it.
        /// </summary>
        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged
        {
            add
            {
                lock (gate)
                {
                    changed += value;
                    if (receiver == null)
                        Application.Context.RegisterReceiver(receiver = new Receiver(), new IntentFilter(ConnectivityManager.ConnectivityAction));
                }
            }
            remove
            {
                lock (gate)
                {
                    changed -= value;
                    if (changed == null && receiver != null)
                    {
                        Application.Context.UnregisterReceiver(receiver);
                        receiver = null;
                    }
                }
            }
        }

        #endregion

        #region Nested types

        private class Receiver : BroadcastReceiver
        {
            public override void OnReceive(Context context, Intent intent)
            {
                EventHandler<ConnectivityChangedEventArgs> handlers;
                lock (gate)
                    handlers = changed;
                handlers?.Invoke(null, new ConnectivityChangedEventArgs());
            }
        }

        #endregion
    }
}
