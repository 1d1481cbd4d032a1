/*
 * Stand-in for a cpCO controller's web server, on 127.0.0.1, over the variables that it holds in
 * memory: GET /vars?name=A&name=B answers [{name, value}] for the variables it holds (with no
 * name, for all of them), and POST /vars with {name, value} writes one (404 for a variable that
 * it does not hold). A port of 0 takes a free one.
 */
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using LoopbackHttp;

namespace CpcoWebController
{
    /// <summary>
    /// The cpCO web server stand-in: an HTTP server on 127.0.0.1
    /// </summary>
    public class CpcoWebStandIn : LoopbackServer
    {
        #region Constructors

        /// <summary>
        /// Starts listening on <paramref name="port"/>
        /// </summary>
        public CpcoWebStandIn(int port) : base(port)
        {
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the address that the user gives (host:port)
        /// </summary>
        public string Address => Url.Authority;

        /// <summary>
        /// Gets the values of the controller's variables by name
        /// </summary>
        public ConcurrentDictionary<string, string> Variables { get; } = new ConcurrentDictionary<string, string>();

        #endregion

        #region Methods

        protected override void Map(WebApplication app)
        {
            app.MapGet("/vars", (string[] name) =>
                Results.Json((name.Length == 0 ? Variables.Keys.ToArray() : name.Where(Variables.ContainsKey)).Select(n => new { name = n, value = Variables[n] }).ToArray()));
            app.MapPost("/vars", (JsonElement body) =>
            {
                var name = body.GetProperty("name").GetString();
                if (!Variables.ContainsKey(name))
                    return Results.NotFound();
                Variables[name] = body.GetProperty("value").ToString();
                return Results.Ok();
            });
        }

        #endregion
    }
}
