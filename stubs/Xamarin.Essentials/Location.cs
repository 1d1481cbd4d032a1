/*
 * Stand-in for the Android build of Xamarin.Essentials: a position on the earth.
 */
namespace Xamarin.Essentials
{
    /// <summary>
    /// A position, in degrees.
    /// </summary>
    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }
    }
}
