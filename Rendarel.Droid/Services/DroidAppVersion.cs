/*
 * Reads the installed package's version name and version code from the package manager through the
 * application context; both methods do the same lookup and return different fields.
 */
using Android.App;
using Android.Content.PM;

namespace Rendarel.Droid.Services
{
    class DroidAppVersion
    {
        public static string GetVersion()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionName;
        }

        public static int GetBuild()
        {
            var context = Android.App.Application.Context;
            return context.PackageManager.GetPackageInfo(context.PackageName, 0).VersionCode;
        }
    }

}
