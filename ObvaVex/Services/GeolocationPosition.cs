/* A position on the earth, or Unknown when none could be found. */
using System.Globalization;

namespace ObvaVex.Services
{
    /// <summary>
    /// Latitude and longitude in degrees
    /// </summary>
    public struct GeolocationPosition
    {
        #region Properties

        /// <summary>
        /// The position that could not be found
        /// </summary>
        public static GeolocationPosition Unknown => default(GeolocationPosition);

        public double? Latitude { get; }

        public double? Longitude { get; }

        public bool IsUnknown => !Latitude.HasValue || !Longitude.HasValue;

        #endregion

        #region Constructor

        public GeolocationPosition(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets "latitude,longitude" (invariant culture), or an empty text when unknown
        /// </summary>
        public override string ToString()
        {
            return IsUnknown ? string.Empty : string.Format(CultureInfo.InvariantCulture, "{0},{1}", Latitude, Longitude);
        }

        #endregion
    }
}
