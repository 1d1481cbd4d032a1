/*
 * Resolves the device position through Xamarin.Essentials and converts between positions and
 * street addresses through OpenStreetMapApi. Every method catches all exceptions and returns an
 * empty Address or GeolocationPosition.Unknown instead of throwing. The private response classes
 * map the service's JSON: the reverse one also copies its coordinates onto the returned Address.
 */
using Rendarel.OpenStreetMap;
using ObvaVex.Services;
using Newtonsoft.Json;
using System;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Rendarel.Services
{
    /// <summary>
    /// Define a <see cref="IGeolocationService"/> for a Mobile App.
    /// </summary>
    public class MobileGeolocationService : DefaultGeolocationService
    {
        /// <inheritdoc cref="IGeolocationService.TryGetPositionAsync(CancellationToken?)"/>
        public override async Task<GeolocationPosition> TryGetPositionAsync(CancellationToken? token)
        {
            try
            {
                // Medium accuracy trades precision for a faster fix.
                var request = new GeolocationRequest(GeolocationAccuracy.Medium);
                // A null token is replaced by CancellationToken.None, so the request cannot be
                // cancelled.
                Location pos = await Geolocation.GetLocationAsync(request, token ?? CancellationToken.None);
                // A null location, when none could be found, becomes Unknown instead of throwing.
                return pos is null ? GeolocationPosition.Unknown : new GeolocationPosition(pos.Latitude, pos.Longitude);
            }
            catch
            {
                // Any failure, including cancellation or missing permission, yields Unknown.
                return GeolocationPosition.Unknown;
            }
        }
        /// <inheritdoc cref="IGeolocationService.TryGetAddressAsync(GeolocationPosition, CancellationToken?)"/>
        public override async Task<Address> TryGetAddressAsync(GeolocationPosition position, CancellationToken? token)
        {
            // An unknown position returns an empty Address at once without a network call.
            if (position.IsUnknown)
            {
                return new Address();
            }
            else
            {
                try
                {
                    // Latitude and Longitude are nullable here; the IsUnknown check above comes
                    // before reading their Value.
                    var response = await OpenStreetMapApi.ReverseGeocoding(position.Latitude.Value, position.Longitude.Value, token ?? CancellationToken.None);
                    // Result blocks the current thread until the body has been read.
                    var jsonData = response.Content.ReadAsStringAsync().Result;
                    // The Address returned already carries the coordinates that the response
                    // constructor copied onto it.
                    return JsonConvert.DeserializeObject<ReverseGeocodingResponse>(jsonData).Address;
                }
                catch
                {
                    return new Address();
                }
            }
        }
        /// <inheritdoc cref="IGeolocationService.TryGetPositionFromAddressAsync(Address, CancellationToken?)"/>
        public override async Task<GeolocationPosition> TryGetPositionFromAddressAsync(Address address, CancellationToken? token)
        {
            try
            {
                // The road, village, county, state, postcode and country fields are passed in this
                // order.
                var response = await OpenStreetMapApi.Geocoding(address.Road, address.Village, address.County, address.State, address.Postcode, address.Country, token ?? CancellationToken.None);
                var jsonData = response.Content.ReadAsStringAsync().Result;
                var positions = JsonConvert.DeserializeObject<GeocodingResponse[]>(jsonData);
                // Only the first match is used. An empty array throws here and ends in the catch
                // below as Unknown.
                return new GeolocationPosition(positions[0].Latitude, positions[0].Longitude);
            }
            catch
            {
                // Any failure, including no match or bad JSON, yields Unknown.
                return GeolocationPosition.Unknown;
            }
        }
        /// <summary>
        /// The response from a <see cref="OpenStreetMapApi.ReverseGeocoding(double, double, CancellationToken?)"/> request.
        /// </summary>
        private class ReverseGeocodingResponse
        {
            public double Latitude { get; }
            public double Longitude { get; }
            public string DisplayName { get; }
            public Address Address { get; }

            /// <summary>
            /// Newtonsoft matches these parameter names to the JSON property names, so the JSON
            /// must use lat, lon, display_name and address.
            /// </summary>
            [JsonConstructor]
            public ReverseGeocodingResponse(double lat, double lon, string display_name, Address address)
            {
                Latitude = lat;
                Longitude = lon;
                DisplayName = display_name;
                Address = address;
                // A response without an address makes Address null and this line throw. The
                // exception ends in the caller's catch, which returns an empty Address.
                Address.Latitude = lat;
                Address.Longitude = lon;
            }
        }
        /// <summary>
        /// The response from a <see cref="OpenStreetMapApi.Geocoding(string, string, string, string, string, string, CancellationToken?)"/> request.
        /// </summary>
        private class GeocodingResponse
        {
            public double Latitude { get; }

            public double Longitude { get; }

            /// <summary>
            /// The properties are get-only, so Newtonsoft fills them only through this constructor,
            /// matching the lat and lon JSON names.
            /// </summary>
            [JsonConstructor]
            public GeocodingResponse(double lat, double lon)
            {
                Latitude = lat;
                Longitude = lon;
            }
        }
    }
}
