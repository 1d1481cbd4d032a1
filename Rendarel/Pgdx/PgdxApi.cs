/*
 * Static wrappers for an HTTP CGI interface on a device reached by IP address. Operations cover
 * logging in with credentials or a default user, logging out, activating and deactivating a named
 * group, reading group metadata and values, writing one tag, and reading the project name. Every
 * method creates a fresh HttpClient with its own timeout, sends a GET and disposes the client in
 * finally. Any exception while sending, timeouts included, comes back as a 409 Conflict response,
 * so callers check the status code instead of catching. Group and tag calls attach the caller's
 * token as an IDALToken cookie.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Rendarel.Pgdx
{
    public static class PgdxApi
    {
        private const string HTTP_METHOD_POST = "POST";
        private const string HTTP_METHOD_HEAD = "HEAD";
        private const string HTTP_METHOD_GET = "GET";
        private const string HTTP_METHOD_PUT = "PUT";
        private const string HTTP_METHOD_PATCH = "PATCH";

        /// <summary>
        /// Group used when a caller omits the group name.
        /// </summary>
        private const string DEFAULT_GROUP_NAME = "AppGrp";

        public static async Task<HttpResponseMessage> GetToken(string ip, string name, string password)
        {
            // Falls back to the default-user login only when both name and password are blank. If
            // just one is blank, the credential request still goes out, with that one as an empty
            // string.
            if (string.IsNullOrWhiteSpace(name) && string.IsNullOrWhiteSpace(password))
                return await PgdxApi.GetToken(ip);

            // 3 s timeout. ResponseContentRead makes SendAsync finish only after the body has been
            // read, which happens before the client is disposed in finally.
            var httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(3000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // Both credentials go through EscapeDataString, so characters such as & or = in a
            // password are percent-encoded rather than splitting the query.
            var requestUri = new Uri("http://" + ip + "/cgi/login?username=" + Uri.EscapeDataString(name ?? string.Empty) + "&password=" + Uri.EscapeDataString(password ?? string.Empty));
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                // Any send failure, such as a 3 s timeout or an unreachable host, is returned as a
                // 409 Conflict response instead of an exception.
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        public static async Task<HttpResponseMessage> GetToken(string ip)
        {
            var httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(3000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // No credentials are sent; the device's default-user login endpoint is called.
            var requestUri = new Uri("http://" + ip + "/cgi/loginDefaultUser");
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        public static async Task<HttpResponseMessage> Logout(string ip)
        {
            // Logout waits only 1 s, shorter than the 3 s used for login.
            var httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(1000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            var requestUri = new Uri("http://" + ip + "/cgi/logout");
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        public static async Task<HttpResponseMessage> ActivateGroup(string ip, string token, string groupName = DEFAULT_GROUP_NAME)
        {
            var cookies = new CookieContainer();
            // Each call has its own CookieContainer, so the token cookie applies to this request
            // only and nothing carries over between calls.
            var httpClient = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { Timeout = TimeSpan.FromMilliseconds(3000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // n=1 with gr1 names a single group.
            var requestUri = new Uri("http://" + ip + "/cgi/activateGroups?n=1&gr1=" + Uri.EscapeUriString(groupName));
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            // With a null token no cookie is added, and the request is sent without one.
            if (token != null)
                cookies.Add(requestUri, new Cookie("IDALToken", token));

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        public static async Task<HttpResponseMessage> DeactivateGroup(string ip, string token, string groupName = DEFAULT_GROUP_NAME)
        {
            var cookies = new CookieContainer();
            // Deactivation uses the same 1 s timeout as Logout.
            var httpClient = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { Timeout = TimeSpan.FromMilliseconds(1000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            var requestUri = new Uri("http://" + ip + "/cgi/deactivateGroups?n=1&gr1=" + Uri.EscapeUriString(groupName));
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            if (token != null)
                cookies.Add(requestUri, new Cookie("IDALToken", token));

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        public static async Task<HttpResponseMessage> GetParametersMetadata(string ip, string token, string groupName = DEFAULT_GROUP_NAME)
        {
            var cookies = new CookieContainer();
            // Metadata reads may take up to 120 s, the longest timeout here.
            var httpClient = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { Timeout = TimeSpan.FromMilliseconds(120000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // fn=5 with f1 to f5 requests five fields per entry: comment, type, name, accessMode
            // and URI.
            var requestUri = new Uri("http://" + ip + "/cgi/readGroupMetadata.json?&n=1&gr1=" + Uri.EscapeUriString(groupName) + "&fn=5&f1=comment&f2=type&f3=name&f4=accessMode&f5=URI");
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            if (token != null)
                cookies.Add(requestUri, new Cookie("IDALToken", token));

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }


        public static async Task<HttpResponseMessage> GetParametersValue(string ip, string token, string groupName = DEFAULT_GROUP_NAME)
        {
            var cookies = new CookieContainer();
            // Value reads allow 30 s. PgdxManager parses this JSON response, looking for tag names
            // and values under gs and then tgs.
            var httpClient = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { Timeout = TimeSpan.FromMilliseconds(30000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            var requestUri = new Uri("http://" + ip + "/cgi/readGroups.json?returnType=true&returnTS=false&n=1&gr1=" + Uri.EscapeUriString(groupName));
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            if (token != null)
                cookies.Add(requestUri, new Cookie("IDALToken", token));

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }

        public static async Task<HttpResponseMessage> SetParameterValue(string ip, string token, string name, object value)
        {
            var cookies = new CookieContainer();
            var httpClient = new HttpClient(new HttpClientHandler { CookieContainer = cookies }) { Timeout = TimeSpan.FromMilliseconds(3000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // The value is converted with the invariant culture, so 1.5 is sent as "1.5" whatever
            // the local culture; n=1 with t1 and v1 writes one tag.
            var requestUri = new Uri("http://" + ip + "/cgi/writeTags?returnValue=BOOL&n=1&t1=" + Uri.EscapeUriString(name) + "&v1=" + Uri.EscapeUriString(Convert.ToString(value, CultureInfo.InvariantCulture)));
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            if (token != null)
                cookies.Add(requestUri, new Cookie("IDALToken", token));

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }



        public static async Task<HttpResponseMessage> GetProjectName(string ip)
        {
            var httpClient = new HttpClient { Timeout = TimeSpan.FromMilliseconds(3000) };
            var httpMethod = new HttpMethod(HTTP_METHOD_GET);
            // Reads a single property, projectName, without a token.
            var requestUri = new Uri("http://" + ip + "/cgi/getProperties?n=1&it1=projectName");
            var requestMessage = new HttpRequestMessage(httpMethod, requestUri);

            try
            {
                return await httpClient.SendAsync(requestMessage, HttpCompletionOption.ResponseContentRead);
            }
            catch
            {
                return new HttpResponseMessage(HttpStatusCode.Conflict);
            }
            finally
            {
                httpClient.Dispose();
            }
        }
    }
}
