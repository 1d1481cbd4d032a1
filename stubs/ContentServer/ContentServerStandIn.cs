/*
 * Stand-in for the content manager cloud, which can't be had: an HTTP server on 127.0.0.1 that
 * builds the product packages from the folder it is given and stores the extra uploads in another.
 * The packages folder holds, per product version:
 *   <root>/[<environment>/]<oem>/<product>/<version>[_<machine code>]/manifest.json   the manifest; its
 *       PackageRevision is the revision that the server reports
 *   <root>/[<environment>/]<oem>/<product>/<version>[_<machine code>]/<category>/…   the content
 * The environment folder is used when a request names an environment. Tenant and token are sent
 * along but not checked: the stand-in is no sign-in service.
 *   GET  /packages/<oem>/<product>/<version folder>/info   the manifest, 404 without one
 *   GET  /packages/<oem>/<product>/<version folder>?categories=&idiom=&languages=   a zip of the manifest
 *        and the asked categories; of cweb only cweb/<idiom>/, of the multistate label files
 *        descr_<lang>.csv only the asked languages (descr.csv always)
 *   POST /extra/<path>   stores the body as <uploads>/<path>, answers {"Success":"<path>"}
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ContentServer
{
    /// <summary>
    /// The content manager stand-in: an HTTP server listening on 127.0.0.1
    /// </summary>
    public class ContentServerStandIn : IDisposable
    {
        #region Fields / Attributes

        private readonly HttpListener listener = new HttpListener();
        private readonly string packagesFolder;
        private readonly string uploadsFolder;

        #endregion

        #region Constructors

        /// <summary>
        /// Serves the packages of <paramref name="packagesFolder"/> and stores uploads in <paramref name="uploadsFolder"/>
        /// on <paramref name="port"/> (0 takes a free one)
        /// </summary>
        public ContentServerStandIn(string packagesFolder, string uploadsFolder, int port)
        {
            this.packagesFolder = packagesFolder;
            this.uploadsFolder = uploadsFolder;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the port the server listens on
        /// </summary>
        public int Port { get; }

        /// <summary>
        /// Gets the address to put in the app's settings
        /// </summary>
        public string BaseURL => $"http://127.0.0.1:{Port}";

        #endregion

        #region Methods

        /// <summary>
        /// Stops listening
        /// </summary>
        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            try
            {
                while (true)
                {
                    var context = listener.GetContext();
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try { Answer(context); }
                        catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException) { } // switched off while answering
                    });
                }
            }
            catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
            {
                // The listener was stopped
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var parts = request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            var status = 404;
            byte[] body = new byte[0];
            var type = "application/json";
            if (request.HttpMethod == "POST" && parts.Length > 1 && parts[0] == "extra")
            {
                var relative = string.Join("/", parts.Skip(1));
                var file = Path.Combine(new[] { uploadsFolder }.Concat(parts.Skip(1)).ToArray());
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (var target = File.Create(file))
                    request.InputStream.CopyTo(target);
                status = 200;
                body = Encoding.UTF8.GetBytes("{\"Success\":\"" + relative.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}");
            }
            else if (request.HttpMethod == "GET" && (parts.Length == 4 || parts.Length == 5 && parts[4] == "info") && parts[0] == "packages")
            {
                var environment = request.QueryString["environment"];
                var folder = Path.Combine(new[] { packagesFolder, environment ?? "" }.Concat(parts.Skip(1).Take(3)).ToArray());
                var manifest = Path.Combine(folder, "manifest.json");
                if (File.Exists(manifest))
                {
                    status = 200;
                    if (parts.Length == 5)
                        body = File.ReadAllBytes(manifest);
                    else
                    {
                        body = Package(folder, List(request.QueryString["categories"]), request.QueryString["idiom"], List(request.QueryString["languages"]));
                        type = "application/zip";
                    }
                }
            }
            var response = context.Response;
            response.StatusCode = status;
            response.ContentType = type;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }

        private static string[] List(string value) => (value ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

        // The manifest and the asked categories of a version folder, as a zip archive
        private static byte[] Package(string folder, string[] categories, string idiom, string[] languages)
        {
            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                foreach (var file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    var name = file.Substring(folder.Length + 1).Replace('\\', '/');
                    var path = name.Split('/');
                    var wanted = name == "manifest.json" || path.Length > 1 && categories.Contains(path[0])
                        && (path[0] != "cweb" || path.Length > 2 && path[1] == idiom)
                        && (path[0] != "multistate" || !IsLabelFile(path[1], out var language) || languages.Contains(language, StringComparer.OrdinalIgnoreCase));
                    if (!wanted)
                        continue;
                    using (var source = File.OpenRead(file))
                    using (var target = archive.CreateEntry(name).Open())
                        source.CopyTo(target);
                }
            }
            return zip.ToArray();
        }

        // descr_<lang>.csv holds the multistate labels of one language
        private static bool IsLabelFile(string name, out string language)
        {
            var stem = Path.GetFileNameWithoutExtension(name);
            language = stem.Contains("_") ? stem.Split('_').Last() : null;
            return language != null && stem.StartsWith("descr", StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
