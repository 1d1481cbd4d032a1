using Rendarel.Utils;
using ObvaVex.Utils;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Rendarel.Armilla
{
    public static class ArmillaAPI
    {
        /// <summary>
        /// This property is read on every access, so a changed setting applies to the next request.
        /// Only a null setting falls back to the built-in address.
        /// </summary>
        private static string BASE_URL => Rendarel.Utils.RendareltionSettings.ArmillaBaseURL ?? "https://appconn.cloudservice.example/appconn";
        /// <summary>
        /// These are path fragments joined to the base URL or the tenant host. For example, DEVICES
        /// + "/" + 42 + PLANT gives /devices/42/plant.
        /// </summary>
        private const string AUTH_TOKEN = "/auth/token";
        private const string DEVICES = "/devices";
        private const string MODELS = "/models";
        private const string LOGS = "/fieldlogs";
        private const string OEMS = "/api/oems";
        private const string USERS = "/api/users";
        private const string TERA_PLANTS = "/api/tera/plants";
        private const string PLANTS = "/api/plants";
        private const string METRICS = "/metrics";
        private const string VALUE = "/value";
        private const string VALUES = "/values";
        private const string PLANT = "/plant";
        private const string AUTHENTICATION_HEADER_SCHEME = "Bearer";
        private const string MimeTypeJson = "application/json";
        private const string MimeTypeXml = "application/xml";
        /// <summary>
        /// 60 * 1000 ms is 60 seconds, used by DefaultTimeoutClient.
        /// </summary>
        private const int DEFAULT_TIMEOUT = 60 * 1000;

        /// <summary>
        /// The clients are static and shared by all calls. HttpClient throws if Timeout is changed
        /// after its first request, so the timeouts are fixed here at construction.
        /// </summary>
        private static readonly HttpClient DefaultTimeoutClient = new HttpClient()
        {
            Timeout = TimeSpan.FromMilliseconds(DEFAULT_TIMEOUT)
        };
        /// <summary>
        /// No timeout is set, so HttpClient's default of 100 seconds applies.
        /// </summary>
        private static readonly HttpClient PlainClient = new HttpClient();
        /// <summary>
        /// 450 * 1000 ms is 450 seconds (7.5 minutes). Only GetValues uses this client; it asks for
        /// several metrics in one request.
        /// </summary>
        private static readonly HttpClient LongTimeoutClient = new HttpClient()
        {
            Timeout = TimeSpan.FromMilliseconds(450 * 1000)
        };

        /// <summary>
        /// Posts tenant, email and password as a JSON body to the base URL's token endpoint, with
        /// the name argument sent as the "email" field. No bearer token is sent, since this call is
        /// what obtains one.
        /// </summary>
        public static async Task<HttpResponseMessage> PostToken(string tenant, string name, string password)
        {
            HttpClient client = DefaultTimeoutClient;

            var method = new HttpMethod("POST");

            // The Uri is built before the try block, in this and every other method. A malformed
            // base URL or tenant therefore throws to the caller instead of becoming a 409.
            var uri = new Uri(BASE_URL + AUTH_TOKEN);
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(new { tenant = tenant, email = name, password = password }.ToJson(), Encoding.UTF8, MimeTypeJson)
            };

            try
            {
                // With ResponseContentRead the whole body is buffered before the task completes,
                // so the timeout also covers the body download.
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                // Connection failures, timeouts and other send errors become an empty 409. A real
                // 409 from the server looks the same by status alone.
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// The tenant is used unescaped as the host, while the user name is escaped as one path
        /// segment. For example, "a b" becomes "a%20b".
        /// </summary>
        public static async Task<HttpResponseMessage> GetUser(string token, string tenant, string name)
        {
            HttpClient client = DefaultTimeoutClient;

            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{USERS}/" + Uri.EscapeDataString(name));
            var request = new HttpRequestMessage(method, uri)
            {
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);
           

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// This method has no try/catch, so network errors and timeouts reach the caller as
        /// exceptions rather than as a 409 response.
        /// </summary>
        public static async Task<HttpResponseMessage> GetOEMS(string token, string tenant)
        {
            HttpClient client = DefaultTimeoutClient;

            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{OEMS}");
            var request = new HttpRequestMessage(method, uri);
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
        }
        /// <summary>
        /// Sends a HEAD to /devices/{id} on the base URL without a token. ResponseHeadersRead
        /// returns as soon as the status and headers arrive.
        /// </summary>
        public static async Task<HttpResponseMessage> HeadDevice(ulong id)
        {
            HttpClient client = DefaultTimeoutClient;

            var method = new HttpMethod("HEAD");

            var uri = new Uri($"{BASE_URL}{DEVICES}/{id}");
            var request = new HttpRequestMessage(method, uri);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Uses the same path as HeadDevice, also without a token, but buffers the response body.
        /// </summary>
        public static async Task<HttpResponseMessage> GetDevice(ulong id)
        {
            HttpClient client = DefaultTimeoutClient;

            var method = new HttpMethod("GET");

            var uri = new Uri($"{BASE_URL}{DEVICES}/{id}");
            var request = new HttpRequestMessage(method, uri);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Creates a device with POST /devices and a bearer token. The body carries the id, the
        /// name and a fixed metadata object whose shipping fields and coordinates are the same on
        /// every call. PlainClient applies the default timeout, and ResponseHeadersRead leaves the
        /// body unread for the caller.
        /// </summary>
        public static async Task<HttpResponseMessage> PostDevice(string token, ulong id, string name)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("POST");

            var uri = new Uri($"{BASE_URL}{DEVICES}");
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(new { id = id, name = name, metadata = new { shipping_address = "Santa Claus road 1", shipping_location = "Santa Claus village", shipping_country = "North Pole", shipping_area = "Polar Circle", shipping_cap = "55555", shipping_province = "Polar Circle", latitude = 90.0, longitude = 0.0 } }.ToJson(), Encoding.UTF8, MimeTypeJson)
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Posts {"code": code} to /devices/{id}/plant. For example, id 42 posts to
        /// .../devices/42/plant.
        /// </summary>
        public static async Task<HttpResponseMessage> PostDevicePlant(string token, ulong id, string code)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("POST");

            var uri = new Uri($"{BASE_URL}{DEVICES}/{id}{PLANT}");
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(new { code = code}.ToJson(), Encoding.UTF8, MimeTypeJson)
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Reads the same /devices/{id}/plant resource that PostDevicePlant writes. Because of
        /// ResponseHeadersRead, the body is streamed only when the caller reads it.
        /// </summary>
        public static async Task<HttpResponseMessage> GetDevicePlant(string token, ulong id)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("GET");

            var uri = new Uri($"{BASE_URL}{DEVICES}/{id}{PLANT}");
            var request = new HttpRequestMessage(method, uri);
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Sends a PATCH to /devices/{id} with the id and new name in the body and no authorization
        /// header.
        /// </summary>
        public static async Task<HttpResponseMessage> PatchDevice(ulong id, string name)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("PATCH");

            var uri = new Uri($"{BASE_URL}{DEVICES}/{id}");
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(new { id = id, name = name }.ToJson(), Encoding.UTF8, MimeTypeJson)
            };

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Neither projectGuid nor crc is escaped, so characters such as '/' or '?' in them change
        /// the path. For example, guid "p1" and crc "ab12" give /models/p1:ab12.
        /// </summary>
        public static async Task<HttpResponseMessage> HeadModel(string projectGuid, string crc)
        {
            HttpClient client = DefaultTimeoutClient;

            var method = new HttpMethod("HEAD");

            var uri = new Uri(BASE_URL + "/models/" + projectGuid + ":" + crc);
            var request = new HttpRequestMessage(method, uri);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Both byte arrays are Base64-encoded into JSON strings, where every 3 bytes become 4
        /// characters. A null array makes Convert.ToBase64String throw before the try block, so
        /// that error propagates.
        /// </summary>
        public static async Task<HttpResponseMessage> PostModel(string projectGuid, string crc, byte[] modelBytes, byte[] langBytes)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("POST");

            var uri = new Uri(BASE_URL + MODELS);
            // This is the same "guid:crc" key that HeadModel puts into its path.
            var crc_comb = projectGuid + ":" + crc;
            var model = Convert.ToBase64String(modelBytes);
            var lang = Convert.ToBase64String(langBytes);
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(new { crc = crc_comb , model = model, lang = lang }.ToJson(), Encoding.UTF8, MimeTypeJson)
            };

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// The logs string is sent verbatim and labelled application/json. Nothing here checks that
        /// it is JSON, and the id is not part of the request.
        /// </summary>
        public static async Task<HttpResponseMessage> PostLogs(ulong id, string logs)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("POST");

            var uri = new Uri(BASE_URL + LOGS);
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(logs, Encoding.UTF8, MimeTypeJson)
            };

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// The size parameter is uint.MaxValue, so the query reads size=4294967295, asking for all
        /// plants in a single page.
        /// </summary>
        public static async Task<HttpResponseMessage> GetPlants(string token, string tenant)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{PLANTS}?size={uint.MaxValue}");
            var request = new HttpRequestMessage(method, uri)
            {
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Same as GetPlants, but on the /api/tera/plants path that the device, model and metric
        /// queries below also build on.
        /// </summary>
        public static async Task<HttpResponseMessage> GetTeraPlants(string token, string tenant)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{TERA_PLANTS}?size={uint.MaxValue}");
            var request = new HttpRequestMessage(method, uri)
            {
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// The plant is escaped as one path segment under /api/tera/plants, and the size parameter
        /// again asks for every device at once.
        /// </summary>
        public static async Task<HttpResponseMessage> GetDevices(string token, string tenant, string plant)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{TERA_PLANTS}/{Uri.EscapeDataString(plant)}{DEVICES}?size={uint.MaxValue}");
            var request = new HttpRequestMessage(method, uri)
            {
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Builds .../plants/{plant}/devices/{device}/models, with plant and device each escaped as
        /// their own segment.
        /// </summary>
        public static async Task<HttpResponseMessage> GetModels(string token, string tenant, string plant, string device)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{TERA_PLANTS}/{Uri.EscapeDataString(plant)}{DEVICES}/{Uri.EscapeDataString(device)}{MODELS}?size={uint.MaxValue}");
            var request = new HttpRequestMessage(method, uri)
            {
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Lists the metrics of one device under the same plant/device path as GetModels, again
        /// with size=4294967295.
        /// </summary>
        public static async Task<HttpResponseMessage> GetMetrics(string token, string tenant, string plant, string device)
        {
            HttpClient client = PlainClient;
            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{TERA_PLANTS}/{Uri.EscapeDataString(plant)}{DEVICES}/{Uri.EscapeDataString(device)}{METRICS}?size={uint.MaxValue}");
            var request = new HttpRequestMessage(method, uri)
            {
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Reads one metric's current value at .../metrics/{metric}/value. This is the same URL
        /// that PatchMetric writes to.
        /// </summary>
        public static async Task<HttpResponseMessage> GetMetric(string token, string tenant, string plant, string device, string metric)
        {
            HttpClient client = DefaultTimeoutClient;
            var method = new HttpMethod("GET");

            var uri = new Uri($"https://{tenant}{TERA_PLANTS}/{Uri.EscapeDataString(plant)}{DEVICES}/{Uri.EscapeDataString(device)}{METRICS}/{Uri.EscapeDataString(metric)}{VALUE}");
            var request = new HttpRequestMessage(method, uri)
            {
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Uses PATCH rather than GET so that the request can carry a body naming the metrics to
        /// read. For example, codes ["a","b"] give a metrics array of {code:"a"} and {code:"b"}. A
        /// null metrics array makes Select throw before the try block.
        /// </summary>
        public static async Task<HttpResponseMessage> GetValues(string token, string tenant, string plant, string device, string[] metrics)
        {
            HttpClient client = LongTimeoutClient;
            var method = new HttpMethod("PATCH");

            var uri = new Uri($"https://{tenant}{TERA_PLANTS}/{Uri.EscapeDataString(plant)}{DEVICES}/{Uri.EscapeDataString(device)}{VALUES}");
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(new { metrics = metrics.Select(m => new { code = m }).ToArray() }.ToJson(), Encoding.UTF8, MimeTypeJson)
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
        /// <summary>
        /// Writes {"value": value} to the URL that GetMetric reads. The value is serialized
        /// according to its runtime type, and only the headers are awaited.
        /// </summary>
        public static async Task<HttpResponseMessage> PatchMetric(string token, string tenant, string plant, string device, string metric, object value)
        {
            var client = DefaultTimeoutClient;
            var method = new HttpMethod("PATCH");

            var uri = new Uri($"https://{tenant}{TERA_PLANTS}/{Uri.EscapeDataString(plant)}{DEVICES}/{Uri.EscapeDataString(device)}{METRICS}/{Uri.EscapeDataString(metric)}{VALUE}");
            var request = new HttpRequestMessage(method, uri)
            {
                Content = new StringContent(new { value = value }.ToJson(), Encoding.UTF8, MimeTypeJson)
            };
            request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);

            try
            {
                return await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
        }
    }
}
