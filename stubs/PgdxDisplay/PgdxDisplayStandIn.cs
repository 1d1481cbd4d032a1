/*
 * Stand-in for the Pgdx display: its HTTP API (/cgi/...) on 127.0.0.1, over the users and the
 * group of tags that it holds in memory. A login with a right password, or as the default user,
 * opens a session whose token is the IDALToken cookie (and the body of the answer); logout ends
 * the sessions. A session reads the group's metadata (the fields that it asks for, of each tag),
 * reads the group once it has activated it, and writes its tags with writeTags. A port of 0 takes
 * a free one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using LoopbackHttp;

namespace PgdxDisplay
{
    /// <summary>
    /// The Pgdx display stand-in: an HTTP server on 127.0.0.1
    /// </summary>
    public class PgdxDisplayStandIn : LoopbackServer
    {
        #region Fields / Attributes

        /// <summary>
        /// Whether each session (by token) has activated the group
        /// </summary>
        private readonly ConcurrentDictionary<string, bool> sessions = new ConcurrentDictionary<string, bool>();

        #endregion

        #region Constructors

        /// <summary>
        /// Starts listening on <paramref name="port"/>
        /// </summary>
        public PgdxDisplayStandIn(int port) : base(port)
        {
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the address that the user gives (host:port)
        /// </summary>
        public string Address => Url.Authority;

        /// <summary>
        /// Gets the passwords of the users by name
        /// </summary>
        public Dictionary<string, string> Users { get; } = new Dictionary<string, string>();

        /// <summary>
        /// Gets or sets the name of the group
        /// </summary>
        public string Group { get; set; } = "AppGrp";

        /// <summary>
        /// Gets the values of the group's tags by name
        /// </summary>
        public ConcurrentDictionary<string, string> Tags { get; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Gets the metadata of the group's tags by name: each field (e.g. comment, type, accessMode) by name
        /// </summary>
        public ConcurrentDictionary<string, Dictionary<string, string>> Metadata { get; } = new ConcurrentDictionary<string, Dictionary<string, string>>();

        #endregion

        #region Methods

        protected override void Map(WebApplication app)
        {
            app.MapGet("/cgi/login", (HttpResponse response, string username, string password) =>
                Users.TryGetValue(username, out var right) && right == password ? Login(response) : Results.Unauthorized());
            app.MapGet("/cgi/loginDefaultUser", (HttpResponse response) => Login(response));
            app.MapGet("/cgi/logout", () =>
            {
                sessions.Clear();
                return Results.Ok();
            });
            app.MapGet("/cgi/activateGroups", (HttpRequest request) => Activate(request, true));
            app.MapGet("/cgi/deactivateGroups", (HttpRequest request) => Activate(request, false));
            app.MapGet("/cgi/readGroups.json", (HttpRequest request) =>
            {
                var token = request.Cookies["IDALToken"];
                if (token == null || !sessions.TryGetValue(token, out var active))
                    return Results.Unauthorized();
                if (!active || Items(request, "gr").Any(group => group != Group))
                    return Results.Conflict();
                return Results.Json(new { gs = new[] { new { name = Group, tgs = Tags.Select(tag => new { name = tag.Key, value = tag.Value }).ToArray() } } });
            });
            app.MapGet("/cgi/readGroupMetadata.json", (HttpRequest request) =>
            {
                var token = request.Cookies["IDALToken"];
                if (token == null || !sessions.ContainsKey(token))
                    return Results.Unauthorized();
                if (Items(request, "gr").Any(group => group != Group))
                    return Results.NotFound();
                var fields = Enumerable.Range(1, int.TryParse(request.Query["fn"], out var fn) ? fn : 0).Select(i => request.Query["f" + i].ToString()).ToArray();
                var tags = Tags.Keys.Select(name => fields.Select(field => (field, value: field == "name" ? name
                    : Metadata.TryGetValue(name, out var metadata) && metadata.TryGetValue(field, out var value) ? value : null))
                    .Where(item => item.value != null).ToDictionary(item => item.field, item => item.value)).ToArray();
                return Results.Json(new { gs = new[] { new { name = Group, tgs = tags } } });
            });
            app.MapGet("/cgi/writeTags", (HttpRequest request) =>
            {
                var token = request.Cookies["IDALToken"];
                if (token == null || !sessions.ContainsKey(token))
                    return Results.Unauthorized();
                var tags = Items(request, "t").ToArray();
                var values = Items(request, "v").ToArray();
                var all = true;
                for (var i = 0; i < tags.Length; i++)
                    if (Tags.ContainsKey(tags[i]))
                        Tags[tags[i]] = values[i];
                    else
                        all = false;
                return Results.Text(all ? "true" : "false");
            });
        }

        private IResult Login(HttpResponse response)
        {
            var token = Guid.NewGuid().ToString("N");
            sessions[token] = false;
            response.Cookies.Append("IDALToken", token);
            return Results.Text(token);
        }

        private IResult Activate(HttpRequest request, bool active)
        {
            var token = request.Cookies["IDALToken"];
            if (token == null || !sessions.ContainsKey(token))
                return Results.Unauthorized();
            if (Items(request, "gr").Any(group => group != Group))
                return Results.NotFound();
            sessions[token] = active;
            return Results.Ok();
        }

        /// <summary>
        /// Gets the query's numbered items: n, then prefix1 … prefixn
        /// </summary>
        private static IEnumerable<string> Items(HttpRequest request, string prefix)
        {
            return Enumerable.Range(1, int.TryParse(request.Query["n"], out var n) ? n : 0).Select(i => request.Query[prefix + i].ToString());
        }

        #endregion
    }
}
