/*
 * Stand-in for the Android build of Xamarin.Essentials: a request for the device's position.
 */
namespace Xamarin.Essentials
{
    /// <summary>
    /// A request for the device's position.
    /// </summary>
    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy)
        {
            DesiredAccuracy = accuracy;
        }

        public GeolocationAccuracy DesiredAccuracy { get; }
    }
}
