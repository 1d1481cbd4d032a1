/*
 * Stand-in for the geocoding service (Nominatim's search and reverse, JSON v2) on 127.0.0.1,
 * over the table of places that its caller gives: search answers the places whose parts match
 * every part given (ignoring case), reverse the place nearest to the position. A port of 0 takes
 * a free one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using LoopbackHttp;

namespace Geocoder
{
    /// <summary>
    /// The geocoder stand-in: an HTTP server on 127.0.0.1
    /// </summary>
    public class GeocoderStandIn : LoopbackServer
    {
        #region Constructors

        /// <summary>
        /// Starts listening on <paramref name="port"/>
        /// </summary>
        public GeocoderStandIn(int port) : base(port)
        {
        }

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets the base address of the service (the setting [GEOCODING] BaseURL)
        /// </summary>
        public string BaseUrl => Url.ToString().TrimEnd('/');

        /// <summary>
        /// Gets the table of places
        /// </summary>
        public List<GeocoderPlace> Places { get; } = new List<GeocoderPlace>();

        #endregion

        #region Methods

        protected override void Map(WebApplication app)
        {
            app.MapGet("/search", (string street, string city, string county, string state, string postalcode, string country) =>
                Results.Json(Places.Where(p => Match(street, p.Road) && Match(city, p.Village) && Match(county, p.County) && Match(state, p.State) && Match(postalcode, p.Postcode) && Match(country, p.Country))
                    .Select(p => new { lat = p.Latitude, lon = p.Longitude, display_name = p.DisplayName }).ToArray()));
            app.MapGet("/reverse", (double lat, double lon) =>
            {
                var p = Places.OrderBy(place => Math.Pow(place.Latitude - lat, 2) + Math.Pow(place.Longitude - lon, 2)).FirstOrDefault();
                return p == null ? Results.NotFound() : Results.Json(new
                {
                    lat = p.Latitude,
                    lon = p.Longitude,
                    display_name = p.DisplayName,
                    address = new { road = p.Road, village = p.Village, county = p.County, state = p.State, postcode = p.Postcode, country = p.Country }
                });
            });
        }

        /// <summary>
        /// Whether a part of the query, when given, matches a part of a place
        /// </summary>
        private static bool Match(string query, string part)
        {
            return string.IsNullOrEmpty(query) || string.Equals(query, part, StringComparison.OrdinalIgnoreCase);
        }

        #endregion
    }
}
