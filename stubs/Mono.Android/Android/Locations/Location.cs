/*
 * Stand-in for Mono.Android (not served by any registry here): a position fixed by a location provider.
 */
namespace Android.Locations
{
    /// <summary>
    /// A position, in degrees.
    /// </summary>
    public class Location : Java.Lang.Object
    {
        internal Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
