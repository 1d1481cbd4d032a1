/*
 * Stand-in for the Android build of Xamarin.Essentials: how precise a position is asked for.
 */
namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Default = 0,
        Lowest = 1,
        Low = 2,
        Medium = 3,
        High = 4,
        Best = 5
    }
}
