/* Stand-in for the geocoding service: a row of its table, an address and its position. */
using System.Linq;

namespace Geocoder
{
    /// <summary>
    /// An address of the geocoder stand-in, at a position
    /// </summary>
    public class GeocoderPlace
    {
        public string Road { get; set; }

        public string Village { get; set; }

        public string County { get; set; }

        public string State { get; set; }

        public string Postcode { get; set; }

        public string Country { get; set; }

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        /// <summary>
        /// Gets the address on one line, its non-empty parts joined by commas
        /// </summary>
        public string DisplayName => string.Join(", ", new[] { Road, Village, County, State, Postcode, Country }.Where(part => !string.IsNullOrEmpty(part)));
    }
}
