/*
 * For the stand-ins of the HTTP hosts (the Armilla cloud, the Pgdx display, the cpCO web server,
 * the geocoder): the HTTP server (Kestrel) that each of them runs on 127.0.0.1. A stand-in maps
 * its routes; the server starts on the port given (0 takes a free one), over HTTPS when a
 * certificate is given.
 */
using System;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Logging;

namespace LoopbackHttp
{
    /// <summary>
    /// An HTTP server on 127.0.0.1 that serves the routes of a stand-in
    /// </summary>
    public abstract class LoopbackServer : IDisposable
    {
        #region Fields / Attributes

        private readonly WebApplication app;

        #endregion

        #region Constructors

        /// <summary>
        /// Maps the routes and starts listening on <paramref name="port"/>
        /// </summary>
        protected LoopbackServer(int port, X509Certificate2 certificate = null)
        {
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Loopback, port, listen =>
            {
                if (certificate != null)
                    listen.UseHttps(certificate);
            }));
            app = builder.Build();
            Map(app);
            app.StartAsync().GetAwaiter().GetResult();
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the server's address, e.g. http://127.0.0.1:40123
        /// </summary>
        public Uri Url => new Uri(app.Urls.First());

        #endregion

        #region Methods

        /// <summary>
        /// Maps the routes of the stand-in
        /// </summary>
        protected abstract void Map(WebApplication app);

        /// <summary>
        /// Stops listening
        /// </summary>
        public virtual void Dispose()
        {
            app.StopAsync().GetAwaiter().GetResult();
        }

        #endregion
    }
}
