/*
 * Receives the connectivity-change broadcasts and tells its listeners when the device has gained
 * or lost its active network.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Net;

namespace Rendarel.Droid.Receivers
{
    public class NetworkStateReceiver : BroadcastReceiver
    {
        private readonly List<INetworkStateReceiverListener> listeners = new List<INetworkStateReceiverListener>();
        private bool? connected;

        public void AddListener(INetworkStateReceiverListener listener)
        {
            if (listener != null)
                listeners.Add(listener);
        }

        public override void OnReceive(Context context, Intent intent)
        {
            var info = (context.GetSystemService(Context.ConnectivityService) as ConnectivityManager)?.ActiveNetworkInfo;
            bool isConnected = info?.IsConnected ?? false;
            // Only a change of state is told
            if (connected == isConnected)
                return;
            connected = isConnected;
            foreach (var listener in listeners)
            {
                if (isConnected)
                    listener.NetworkAvailable();
                else
                    listener.NetworkUnavailable();
            }
        }
    }
}
