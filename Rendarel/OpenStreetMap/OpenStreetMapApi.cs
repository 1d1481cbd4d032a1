/*
 * Wraps a Nominatim-style geocoding service with two calls: reverse geocoding from coordinates and
 * forward geocoding from address parts. Both build a GET URL asking for JSON v2 output and pass
 * the default UI culture name as accept-language. Both send through one shared HttpClient and
 * return the raw response.
 */
using System;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Globalization;

namespace Rendarel.OpenStreetMap
{
    public static class OpenStreetMapApi
    {
        /// <summary>
        /// Read on every call, so a changed setting applies to the next request; when the setting
        /// is null, the public endpoint is used.
        /// </summary>
        private static string BASE_URL => Rendarel.Utils.RendareltionSettings.GeocodingBaseURL ?? "http://nominatim.openstreetmap.org";
        private const string HTTP_METHOD_GET = "GET";
        /// <summary>
        /// A single client is shared by all calls and is never disposed here.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        public static async Task<HttpResponseMessage> ReverseGeocoding(double lat, double lon, CancellationToken? token = null)
        {
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // Invariant culture keeps the decimal point a dot, so 45.5 is sent as 45.5 rather than
            // 45,5 under a comma-decimal culture.
            var requestUri = new Uri($"{BASE_URL}/reverse?format=jsonv2&lat={lat.ToString(CultureInfo.InvariantCulture)}&lon={lon.ToString(CultureInfo.InvariantCulture)}&accept-language={CultureInfo.DefaultThreadCurrentUICulture.Name}");
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);
            return await client.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead, token ?? CancellationToken.None);
        }

        public static async Task<HttpResponseMessage> Geocoding(string road, string village, string county, string state, string postcode, string country, CancellationToken? token = null)
        {
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // Address parts are concatenated as passed, and a null part becomes an empty value,
            // e.g. "&county=".
            var requestUri = new Uri($"{BASE_URL}/search?format=jsonv2" +
                  "&street=" + road +
                  "&city=" + village +
                  "&county=" + county +
                  "&state=" + state +
                  "&postalcode=" + postcode +
                  "&country=" + country +
                  "&accept-language=" + CultureInfo.DefaultThreadCurrentUICulture.Name);
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);
            return await client.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead, token ?? CancellationToken.None);
        }
    }
}
