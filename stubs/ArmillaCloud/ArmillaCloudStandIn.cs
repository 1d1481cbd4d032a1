/*
 * Stand-in for the Armilla cloud: its REST API over HTTPS on 127.0.0.1, both the base address
 * (sign-in, devices, models, field logs) and the tenant's (users, plants, the devices monitored in
 * a plant with their models and metrics, metric values), from the users, plants, devices and
 * metrics that it holds in memory. It signs in a user whose password is right with a JWT that it
 * accepts as Bearer until it expires, and keeps what is registered, written and uploaded. Its
 * certificate, made at start for 127.0.0.1 and localhost, is trusted by the current user until
 * Dispose. A port of 0 takes a free one.
 */
using System;
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using LoopbackHttp;

namespace ArmillaCloud
{
    /// <summary>
    /// The Armilla cloud stand-in: an HTTPS server on 127.0.0.1
    /// </summary>
    public class ArmillaCloudStandIn : LoopbackServer
    {
        #region Fields / Attributes

        private static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(1);
        private readonly X509Certificate2 trusted;
        private readonly byte[] key = RandomNumberGenerator.GetBytes(32);
        private readonly ConcurrentDictionary<string, (ArmillaUser User, DateTime Expires)> tokens = new ConcurrentDictionary<string, (ArmillaUser, DateTime)>();

        #endregion

        #region Constructors

        /// <summary>
        /// Makes and trusts the certificate, and starts listening on <paramref name="port"/>
        /// </summary>
        public ArmillaCloudStandIn(int port) : this(port, CreateCertificate())
        {
        }

        private ArmillaCloudStandIn(int port, X509Certificate2 certificate) : base(port, certificate)
        {
            trusted = X509CertificateLoader.LoadCertificate(certificate.Export(X509ContentType.Cert));
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(trusted);
            }
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the tenant's host, which is this server's (host:port)
        /// </summary>
        public string Tenant => Url.Authority;

        /// <summary>
        /// Gets the base address of the API (the setting [ARMILLA] BaseURL)
        /// </summary>
        public string BaseUrl => "https://" + Tenant;

        public List<ArmillaUser> Users { get; } = new List<ArmillaUser>();

        public List<ArmillaPlant> Plants { get; } = new List<ArmillaPlant>();

        /// <summary>
        /// Gets the names of the registered devices by id
        /// </summary>
        public ConcurrentDictionary<ulong, string> Devices { get; } = new ConcurrentDictionary<ulong, string>();

        /// <summary>
        /// Gets the plant codes of the devices by id
        /// </summary>
        public ConcurrentDictionary<ulong, string> DevicePlants { get; } = new ConcurrentDictionary<ulong, string>();

        /// <summary>
        /// Gets the metric values by "plant/device/metric"
        /// </summary>
        public ConcurrentDictionary<string, object> Metrics { get; } = new ConcurrentDictionary<string, object>();

        /// <summary>
        /// Gets the uploaded models (model and language, base64) by "project:crc"
        /// </summary>
        public ConcurrentDictionary<string, string[]> Models { get; } = new ConcurrentDictionary<string, string[]>();

        /// <summary>
        /// Gets the uploaded field logs, in order
        /// </summary>
        public ConcurrentQueue<string> Logs { get; } = new ConcurrentQueue<string>();

        #endregion

        #region Methods

        protected override void Map(WebApplication app)
        {
            app.MapPost("/auth/token", (JsonElement body) =>
            {
                var user = Users.FirstOrDefault(u => u.Tenant == Text(body, "tenant") && u.Email == Text(body, "email") && u.Password == Text(body, "password"));
                return user == null ? Results.Unauthorized() : Results.Json(new { jwt = NewToken(user) });
            });
            app.MapMethods("/devices/{id}", new[] { "HEAD" }, (ulong id) => Devices.ContainsKey(id) ? Results.Ok() : Results.NotFound());
            app.MapPost("/devices", (HttpRequest request, JsonElement body) =>
                Caller(request) == null ? Results.Unauthorized()
                : Devices.TryAdd(body.GetProperty("id").GetUInt64(), Text(body, "name")) ? Results.Ok() : Results.Conflict());
            app.MapPatch("/devices/{id}", (ulong id, JsonElement body) =>
                Devices.TryGetValue(id, out var name) && Devices.TryUpdate(id, Text(body, "name"), name) ? Results.Ok() : Results.NotFound());
            app.MapPost("/devices/{id}/plant", (HttpRequest request, ulong id, JsonElement body) =>
            {
                var code = Text(body, "code");
                if (Caller(request) == null)
                    return Results.Unauthorized();
                if (!Devices.ContainsKey(id) || (code != "" && !Plants.Any(p => p.Id == code)))
                    return Results.NotFound();
                DevicePlants[id] = code;
                return Results.Ok();
            });
            app.MapGet("/devices/{id}/plant", (HttpRequest request, ulong id) =>
                Caller(request) == null ? Results.Unauthorized()
                : Results.Json(DevicePlants.TryGetValue(id, out var code) && code != "" ? new[] { new { code } } : new object[0]));
            app.MapMethods("/models/{crc}", new[] { "HEAD" }, (string crc) => Models.ContainsKey(crc) ? Results.Ok() : Results.NotFound());
            app.MapPost("/models", (JsonElement body) =>
            {
                Models[Text(body, "crc")] = new[] { Text(body, "model"), Text(body, "lang") };
                return Results.Ok();
            });
            app.MapPost("/fieldlogs", async (HttpRequest request) =>
            {
                Logs.Enqueue(await new StreamReader(request.Body).ReadToEndAsync());
                return Results.Ok();
            });

            app.MapGet("/api/users/{name}", (HttpRequest request, string name) =>
            {
                var caller = Caller(request);
                var user = Users.FirstOrDefault(u => u.Tenant == caller?.Tenant && u.Email == name);
                return caller == null ? Results.Unauthorized() : user == null ? Results.NotFound()
                    : Results.Json(new { id = user.Email, name = user.Name, surname = user.Surname, langs = "en", profile = 0, group = new string[0], profiles = user.Profiles });
            });
            foreach (var route in new[] { "/api/plants", "/api/tera/plants" })
                app.MapGet(route, (HttpRequest request) => Resources(request, Plants,
                    p => new { id = p.Id, descr = p.Descriptions, timezone = p.TimeZone, latitude = p.Latitude, longitude = p.Longitude }));
            app.MapGet("/api/tera/plants/{plant}/devices", (HttpRequest request, string plant) =>
                Resources(request, Plants.FirstOrDefault(p => p.Id == plant)?.Devices, d => new
                {
                    id = d.Id, descr = d.Descriptions, connection_status = d.Connected, oem_id = d.OemId, mac_code = d.MachineCode
                }));
            var tera = "/api/tera/plants/{plant}/devices/{device}";
            app.MapGet(tera + "/models", (HttpRequest request, string plant, string device) =>
                Resources(request, Device(plant, device)?.Models, m => new { id = m.Id, code = m.Code, ismain = m.IsMain, descr = m.Descriptions }));
            app.MapGet(tera + "/metrics", (HttpRequest request, string plant, string device) =>
                Resources(request, Device(plant, device)?.Metrics, m => new
                {
                    id = m.Id, um = m.Unit, isalarm = m.IsAlarm, min = m.Min, max = m.Max, decimals = m.Decimals, iswriteable = m.Writeable, descr = m.Descriptions
                }));
            app.MapGet(tera + "/metrics/{metric}/value", (HttpRequest request, string plant, string device, string metric) =>
                Caller(request) == null ? Results.Unauthorized()
                : Metrics.TryGetValue(plant + "/" + device + "/" + metric, out var value) ? Results.Json(new { value }) : Results.NotFound());
            app.MapPatch(tera + "/metrics/{metric}/value", (HttpRequest request, string plant, string device, string metric, JsonElement body) =>
            {
                var name = plant + "/" + device + "/" + metric;
                if (Caller(request) == null)
                    return Results.Unauthorized();
                if (!Metrics.ContainsKey(name))
                    return Results.NotFound();
                Metrics[name] = body.GetProperty("value").Clone();
                return Results.Ok();
            });
            app.MapPatch(tera + "/values", (HttpRequest request, string plant, string device, JsonElement body) =>
            {
                var values = body.GetProperty("metrics").EnumerateArray().Select(m => Text(m, "code"))
                    .Where(code => Metrics.ContainsKey(plant + "/" + device + "/" + code))
                    .Select(code => new { code, value = Metrics[plant + "/" + device + "/" + code] }).ToArray();
                return Caller(request) == null ? Results.Unauthorized() : Results.Json(new { metrics = values });
            });
        }

        /// <summary>
        /// Answers the caller a page of all <paramref name="items"/> (none: 404)
        /// </summary>
        private IResult Resources<T>(HttpRequest request, IEnumerable<T> items, Func<T, object> project)
        {
            var resources = items?.Select(project).ToArray();
            return Caller(request) == null ? Results.Unauthorized() : resources == null ? Results.NotFound() : Results.Json(new { size = resources.Length, resources });
        }

        private ArmillaDevice Device(string plant, string device)
        {
            return Plants.FirstOrDefault(p => p.Id == plant)?.Devices.FirstOrDefault(d => d.Id == device);
        }

        private static string Text(JsonElement body, string name)
        {
            return body.TryGetProperty(name, out var value) ? value.ToString() : null;
        }

        /// <summary>
        /// Gets the user whose valid token the request carries as Bearer, or null
        /// </summary>
        private ArmillaUser Caller(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer ") && tokens.TryGetValue(header.Substring(7), out var session) && session.Expires > DateTime.UtcNow ? session.User : null;
        }

        /// <summary>
        /// Signs a JWT (HS256) for the user, valid for an hour
        /// </summary>
        private string NewToken(ArmillaUser user)
        {
            var expires = DateTime.UtcNow + TokenLifetime;
            var payload = JsonSerializer.Serialize(new { sub = user.Email, tenant = user.Tenant, exp = new DateTimeOffset(expires).ToUnixTimeSeconds() });
            var unsigned = Base64Url.EncodeToString(Encoding.UTF8.GetBytes("{\"alg\":\"HS256\",\"typ\":\"JWT\"}")) + "." + Base64Url.EncodeToString(Encoding.UTF8.GetBytes(payload));
            var token = unsigned + "." + Base64Url.EncodeToString(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(unsigned)));
            tokens[token] = (user, expires);
            return token;
        }

        private static X509Certificate2 CreateCertificate()
        {
            using (var rsa = RSA.Create(2048))
            {
                var request = new CertificateRequest("CN=127.0.0.1", rsa, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var names = new SubjectAlternativeNameBuilder();
                names.AddIpAddress(IPAddress.Loopback);
                names.AddDnsName("localhost");
                request.CertificateExtensions.Add(names.Build());
                return request.CreateSelfSigned(DateTimeOffset.UtcNow.AddMinutes(-5), DateTimeOffset.UtcNow.AddDays(1));
            }
        }

        /// <summary>
        /// Stops listening and no longer trusts the certificate
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            using (var store = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Remove(trusted);
            }
        }

        #endregion
    }
}
