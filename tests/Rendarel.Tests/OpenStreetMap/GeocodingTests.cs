/*
 * Checks MobileGeolocationService geocoding in both directions against a local geocoder whose base
 * URL goes into a settings file. The UI culture is set to en-US during the calls and restored
 * afterwards.
 */
using System.Globalization;
using System.Threading.Tasks;
using Geocoder;
using ObvaVex.Services;
using Rendarel.Services;
using Xunit;

namespace Rendarel.Tests.OpenStreetMap
{
    [Collection("Settings")]
    public class GeocodingTests
    {
        [Fact]
        public async Task AddressToPositionAndBack()
        {
            using var geocoder = new GeocoderStandIn(0)
            {
                Places =
                {
                    new GeocoderPlace { Road = "Via Roma", Village = "Padova", Country = "Italia", Latitude = 45.4064, Longitude = 11.8768 },
                    new GeocoderPlace { Road = "Hauptstrasse", Village = "Bern", Country = "Schweiz", Latitude = 46.948, Longitude = 7.4474 },
                }
            };
            using var settings = new SettingsFile($"[GEOCODING]\nBaseURL = {geocoder.BaseUrl}\n");
            var culture = CultureInfo.DefaultThreadCurrentUICulture;
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US"); // as LanguageService.SetLanguage leaves it
            try
            {
                var service = new MobileGeolocationService();
                // The road is given in lower case and must still find the Bern entry's
                // coordinates.
                var position = await service.TryGetPositionFromAddressAsync(new Address { Road = "hauptstrasse", Village = "Bern" }, null);
                Assert.Equal((46.948, 7.4474), (position.Latitude, position.Longitude));

                // The queried point 45.41, 11.88 must resolve to the Padova entry, whose own
                // latitude 45.4064 comes back rather than the queried one.
                var address = await service.TryGetAddressAsync(new GeolocationPosition(45.41, 11.88), null);
                Assert.Equal(("Via Roma", "Padova", 45.4064), (address.Road, address.Village, address.Latitude));
            }
            finally
            {
                // Restores the process-wide default so tests that follow see the culture they had.
                CultureInfo.DefaultThreadCurrentUICulture = culture;
            }
        }
    }
}
