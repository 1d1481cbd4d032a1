/*
 * Stand-in for Mono.Android (not served by any registry here): the connectivity manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;

namespace Android.Net
{
    /// <summary>
    /// The device's connectivity manager (the system service "connectivity"): the networks the
    /// device is on, the newest being the active one. The stand-in device starts with none; a
    /// network comes when Wi-Fi joins one, or when the host gives one (<see cref="Connect"/>). Each
    /// change is broadcast as <see cref="ConnectivityAction"/>, and a new network is told to the
    /// callbacks whose request it matches.
    /// </summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        #region Constants

        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";

        #endregion

        #region Fields

        private readonly List<Network> networks = new List<Network>();
        private readonly List<(NetworkRequest Request, NetworkCallback Callback)> callbacks = new List<(NetworkRequest, NetworkCallback)>();

        #endregion

        #region Properties

        /// <summary>
        /// The network the device uses for its traffic, or null when it is on none.
        /// </summary>
        public NetworkInfo ActiveNetworkInfo
        {
            get { lock (networks) return networks.LastOrDefault()?.Info; }
        }

        #endregion

        #region Methods

        public NetworkInfo GetNetworkInfo(Network network) => network?.Info;

        public Network[] GetAllNetworks()
        {
            lock (networks)
                return networks.ToArray();
        }

        /// <summary>
        /// Tells <paramref name="networkCallback"/> of each network that <paramref name="request"/>
        /// matches: those the device is on now, then those it joins.
        /// </summary>
        public void RegisterNetworkCallback(NetworkRequest request, NetworkCallback networkCallback)
        {
            lock (networks)
            {
                callbacks.Add((request, networkCallback));
                foreach (var network in networks.Where(n => request.Matches(n.Info)))
                    Looper.MainLooper.Enqueue(() => networkCallback.OnAvailable(network));
            }
        }

        /// <summary>
        /// Stops telling <paramref name="networkCallback"/>; throws when it is not registered.
        /// </summary>
        public void UnregisterNetworkCallback(NetworkCallback networkCallback)
        {
            lock (networks)
                if (callbacks.RemoveAll(c => c.Callback == networkCallback) == 0)
                    throw new ArgumentException("NetworkCallback was not registered");
        }

        /// <summary>
        /// Stand-in only: the device joins a network of <paramref name="type"/>, which becomes the active one.
        /// </summary>
        public Network Connect(ConnectivityType type, string extraInfo)
        {
            var network = new Network(new NetworkInfo(type, extraInfo));
            lock (networks)
            {
                networks.Add(network);
                foreach (var callback in callbacks.Where(c => c.Request.Matches(network.Info)).Select(c => c.Callback).ToArray())
                    Looper.MainLooper.Enqueue(() => callback.OnAvailable(network));
            }
            Context.Broadcast(new Intent(ConnectivityAction));
            return network;
        }

        /// <summary>
        /// Stand-in only: the device leaves <paramref name="network"/>.
        /// </summary>
        public void Disconnect(Network network)
        {
            lock (networks)
                if (!networks.Remove(network))
                    return;
            network.Info.IsConnected = false;
            Context.Broadcast(new Intent(ConnectivityAction));
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Told of the networks that a request matches, on the UI thread.
        /// </summary>
        public class NetworkCallback : Java.Lang.Object
        {
            public virtual void OnAvailable(Network network)
            {
            }
        }

        #endregion
    }
}
