/*
 * Stand-in for Mono.Android (not served by any registry here): the location manager.
 */
using System.Collections.Generic;

namespace Android.Locations
{
    /// <summary>
    /// The device's location manager (the system service "location"): which location providers
    /// the person has turned on in the settings (at first, both), and where the device is (given by the
    /// host, <see cref="SetPosition"/>), which they know while turned on.
    /// </summary>
    public class LocationManager : Java.Lang.Object
    {
        #region Constants

        public const string GpsProvider = "gps";

        public const string NetworkProvider = "network";

        #endregion

        #region Fields

        private readonly HashSet<string> enabled = new HashSet<string> { GpsProvider, NetworkProvider };
        private Location position;

        #endregion

        #region Methods

        public bool IsProviderEnabled(string provider)
        {
            lock (enabled)
                return enabled.Contains(provider);
        }

        /// <summary>
        /// The last position that <paramref name="provider"/> fixed, or null when it is off or fixed none.
        /// </summary>
        public Location GetLastKnownLocation(string provider)
        {
            lock (enabled)
                return enabled.Contains(provider) ? position : null;
        }

        /// <summary>
        /// Stand-in only: the device is at <paramref name="latitude"/>, <paramref name="longitude"/>.
        /// </summary>
        public void SetPosition(double latitude, double longitude)
        {
            lock (enabled)
                position = new Location(latitude, longitude);
        }

        /// <summary>
        /// Stand-in only: the person turns <paramref name="provider"/> on or off in the settings.
        /// </summary>
        public void SetProviderEnabled(string provider, bool isEnabled)
        {
            lock (enabled)
                if (isEnabled)
                    enabled.Add(provider);
                else
                    enabled.Remove(provider);
        }

        #endregion
    }
}
