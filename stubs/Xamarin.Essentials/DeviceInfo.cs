/*
 * Stand-in for the Android build of Xamarin.Essentials: the device, an Android phone or tablet.
 */
using Application = Android.App.Application;

namespace Xamarin.Essentials
{
    /// <summary>
    /// The device the app runs on.
    /// </summary>
    public static class DeviceInfo
    {
        public static DevicePlatform Platform => DevicePlatform.Android;

        /// <summary>
        /// A tablet when the smallest width of the screen is 600 dp or more, else a phone.
        /// </summary>
        public static DeviceIdiom Idiom => Application.Context.Resources.Configuration.SmallestScreenWidthDp >= 600 ? DeviceIdiom.Tablet : DeviceIdiom.Phone;
    }
}
