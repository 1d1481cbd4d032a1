/*
 * Stand-in for Mono.Android (not served by any registry here): an installed package.
 */
namespace Android.Content.PM
{
    /// <summary>
    /// The name and version of an installed package.
    /// </summary>
    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }
}
