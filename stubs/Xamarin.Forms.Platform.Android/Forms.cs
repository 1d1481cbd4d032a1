/*
 * Stand-in for Xamarin.Forms.Platform.Android (not served by any registry here): Forms start-up.
 */
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    /// <summary>
    /// Hooks Xamarin.Forms to the Android main thread and device.
    /// </summary>
    public static class Forms
    {
        #region Properties

        /// <summary>
        /// True once <see cref="Init"/> has run.
        /// </summary>
        public static bool IsInitialized { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the platform services, the idiom and the system resources Forms needs.
        /// </summary>
        /// <param name="activity">The activity that starts Forms.</param>
        /// <param name="bundle">Its saved state.</param>
        public static void Init(Context activity, Bundle bundle)
        {
            var configuration = activity.Resources.Configuration;
            Device.PlatformServices = new AndroidPlatformServices(configuration);
            Device.SetIdiom(configuration.SmallestScreenWidthDp >= 600 ? TargetIdiom.Tablet : TargetIdiom.Phone);
            if (!IsInitialized)
                DependencyService.Register<ISystemResourcesProvider, ResourcesProvider>();
            IsInitialized = true;
        }

        #endregion
    }
}
