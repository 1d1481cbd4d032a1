/*
 * Client of the content manager cloud: product packages (their information and their content as a
 * zip archive) and extra uploads. Its address is the BaseURL key of the [CONTENT] section in the
 * application's settings file; with none, no request is made.
 *   GET  <BaseURL>/packages/<oem>/<product>/<version folder>/info   the package's manifest (JSON)
 *   GET  <BaseURL>/packages/<oem>/<product>/<version folder>        the package (zip)
 *   POST <BaseURL>/extra/<destination>                             the file's bytes; answers ExtraUploadResponse
 * Package requests carry environment and tenant in the query and the token as a Bearer header.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Utils;

namespace ObvaVex.CloudServices
{
    public static class ContentManagerApi
    {
        private const string CONTENT_SECTION = "CONTENT";
        private const string PACKAGES = "/packages/";
        private const string EXTRA = "/extra/";
        private const string AUTHENTICATION_HEADER_SCHEME = "Bearer";
        private const int DEFAULT_TIMEOUT = 60 * 1000;
        private static readonly HttpClient client = new HttpClient()
        {
            Timeout = TimeSpan.FromMilliseconds(DEFAULT_TIMEOUT)
        };

        /// <summary>
        /// Gets the address of the content manager from the settings file, or null without one
        /// </summary>
        private static string BaseURL
        {
            get
            {
                string path = WorkspacePathsProvider.RendareltionSettingsPath;
                string url = File.Exists(path) ? new INIFile(path).GetField(CONTENT_SECTION, "BaseURL", (string)null) : null;
                return string.IsNullOrWhiteSpace(url) ? null : url.TrimEnd('/');
            }
        }

        /// <summary>
        /// Gets the manifest of the newest package of a product version
        /// </summary>
        public static Task<HttpResponseMessage> GetPackageInfo(WorkspacePathsProvider paths, string environment, string tenant, string token)
        {
            return Send(HttpMethod.Get, PackageUrl(paths) + "/info" + Query(("environment", environment), ("tenant", tenant)), token, null, HttpCompletionOption.ResponseContentRead);
        }

        /// <summary>
        /// Gets the package of a product version as a zip archive, with only the categories, the idiom and the languages asked for;
        /// the content is read as it is consumed
        /// </summary>
        public static Task<HttpResponseMessage> GetPackage(WorkspacePathsProvider paths, string idiom, string categoryTarget, string[] categories, string[] languages, string environment, string tenant, string token)
        {
            string query = Query(("idiom", idiom), ("target", categoryTarget), ("categories", string.Join(",", categories ?? new string[0])),
                ("languages", string.Join(",", languages ?? new string[0])), ("environment", environment), ("tenant", tenant));
            return Send(HttpMethod.Get, PackageUrl(paths) + query, token, null, HttpCompletionOption.ResponseHeadersRead);
        }

        /// <summary>
        /// Uploads a file to the content manager, where it is stored under <paramref name="destinationFolderName"/>
        /// (a relative path, e.g. "crash-logs/&lt;file name&gt;")
        /// </summary>
        public static Task<HttpResponseMessage> ExtraUpload(string localFilePath, string destinationFolderName)
        {
            string destination = string.Join("/", destinationFolderName.Split('/', '\\').Select(Uri.EscapeDataString));
            return Send(HttpMethod.Post, EXTRA + destination, null, () => new ByteArrayContent(File.ReadAllBytes(localFilePath)), HttpCompletionOption.ResponseContentRead);
        }

        private static string PackageUrl(WorkspacePathsProvider paths)
        {
            return PACKAGES + string.Join("/", new[] { paths.OemId, paths.ProductId, Path.GetFileName(paths.VersionFolder) }.Select(Uri.EscapeDataString));
        }

        private static string Query(params (string Key, string Value)[] values)
        {
            return "?" + string.Join("&", values.Where(value => !string.IsNullOrEmpty(value.Value)).Select(value => value.Key + "=" + Uri.EscapeDataString(value.Value)));
        }

        // Failures (no address, no server, a file that can't be read) come back as 503 with the reason
        private static async Task<HttpResponseMessage> Send(HttpMethod method, string relativeUrl, string token, Func<HttpContent> content, HttpCompletionOption completion)
        {
            try
            {
                string baseUrl = BaseURL ?? throw new InvalidOperationException($"No content server address ([{CONTENT_SECTION}] BaseURL in {WorkspacePathsProvider.RendareltionSettingsPath})");
                var request = new HttpRequestMessage(method, new Uri(baseUrl + relativeUrl))
                {
                    Content = content?.Invoke()
                };
                if (!string.IsNullOrEmpty(token))
                {
                    request.Headers.Authorization = new AuthenticationHeaderValue(AUTHENTICATION_HEADER_SCHEME, token);
                }
                return await client.SendAsync(request, completion);
            }
            catch (Exception ex)
            {
                return new HttpResponseMessage(HttpStatusCode.ServiceUnavailable) { ReasonPhrase = ex.Message.Replace('\n', ' ').Replace('\r', ' ') };
            }
        }
    }
}
