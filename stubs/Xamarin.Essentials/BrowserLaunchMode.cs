/*
 * Stand-in for the Android build of Xamarin.Essentials: where a web page opens.
 */
namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }
}
