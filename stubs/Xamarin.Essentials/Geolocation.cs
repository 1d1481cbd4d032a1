/*
 * Stand-in for the Android build of Xamarin.Essentials: the device's position, from the location
 * providers of the Android stand-in.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Locations;
using Application = Android.App.Application;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device's position.
    /// </summary>
    public static class Geolocation
    {
        /// <summary>
        /// The position that the turned-on providers know (satellites first when High or Best is
        /// asked, else the network), or null when they know none; throws when the person has turned
        /// both providers off.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken)
        {
            cancelToken.ThrowIfCancellationRequested();
            var manager = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
            var providers = request.DesiredAccuracy >= GeolocationAccuracy.High
                ? new[] { LocationManager.GpsProvider, LocationManager.NetworkProvider }
                : new[] { LocationManager.NetworkProvider, LocationManager.GpsProvider };
            providers = providers.Where(manager.IsProviderEnabled).ToArray();
            if (providers.Length == 0)
                throw new InvalidOperationException("Location services are not enabled on the device.");
            var fix = providers.Select(manager.GetLastKnownLocation).FirstOrDefault(location => location != null);
            return Task.FromResult(fix == null ? null : new Location(fix.Latitude, fix.Longitude));
        }
    }
}
