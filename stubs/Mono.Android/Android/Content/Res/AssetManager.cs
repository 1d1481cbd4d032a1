/*
 * Stand-in for Mono.Android (not served by any registry here): the app's assets.
 */
using System.IO;

namespace Android.Content.Res
{
    /// <summary>
    /// Opens the files that the app ships as assets (embedded in the app's assembly as assets/&lt;name&gt;).
    /// </summary>
    public sealed class AssetManager : Java.Lang.Object
    {
        #region Methods

        /// <summary>
        /// Opens the asset <paramref name="fileName"/>; throws FileNotFoundException when the app has none of that name.
        /// </summary>
        public Stream Open(string fileName, Access accessMode) =>
            ResourceTable.OpenPackageFile("assets/" + fileName) ?? throw new FileNotFoundException(fileName);

        #endregion
    }
}
