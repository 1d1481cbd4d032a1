/*
 * Stand-in for Mono.Android (not served by any registry here): the installed packages.
 */
using System;
using Android.App;

namespace Android.Content.PM
{
    /// <summary>
    /// What the device knows of its installed packages; the stand-in device has the app alone,
    /// described by its manifest.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        #region Constants

        private const string AndroidNamespace = "{http://schemas.android.com/apk/res/android}";

        #endregion

        #region Methods

        /// <summary>
        /// The name and version of the package <paramref name="packageName"/>.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var root = Application.Manifest?.Root;
            if (root == null || (string)root.Attribute("package") != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo
            {
                PackageName = packageName,
                VersionName = (string)root.Attribute(AndroidNamespace + "versionName"),
                VersionCode = (int?)root.Attribute(AndroidNamespace + "versionCode") ?? 0,
            };
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Thrown for a package that is not installed.
        /// </summary>
        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        #endregion
    }
}
