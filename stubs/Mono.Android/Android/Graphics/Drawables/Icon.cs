/*
 * Stand-in for Mono.Android (not served by any registry here): an icon for notifications.
 */
using Android.Content;

namespace Android.Graphics.Drawables
{
    /// <summary>
    /// An icon, here one named by a drawable resource of a package.
    /// </summary>
    public sealed class Icon : Java.Lang.Object
    {
        #region Constructors

        private Icon(string package, int resId)
        {
            ResPackage = package;
            ResId = resId;
        }

        #endregion

        #region Properties

        public string ResPackage { get; }

        public int ResId { get; }

        #endregion

        #region Methods

        /// <summary>
        /// The icon of the drawable <paramref name="resId"/> of the package of <paramref name="context"/>.
        /// </summary>
        public static Icon CreateWithResource(Context context, int resId) => new Icon(context.PackageName, resId);

        #endregion
    }
}
