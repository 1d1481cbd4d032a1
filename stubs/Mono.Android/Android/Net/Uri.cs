/*
 * Stand-in for Mono.Android (not served by any registry here): a URI.
 */
using System.Linq;
using Android.OS;

namespace Android.Net
{
    /// <summary>
    /// An immutable URI reference, such as file:///sdcard/a.bin or content://authority/path.
    /// </summary>
    public class Uri : Java.Lang.Object, IParcelable
    {
        #region Fields

        private readonly string text;
        private readonly System.Uri uri;

        #endregion

        #region Constructors

        private Uri(string text)
        {
            this.text = text;
            System.Uri.TryCreate(text, System.UriKind.Absolute, out uri);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The scheme ("file", "content", …), or null for a relative reference.
        /// </summary>
        public string Scheme => uri?.Scheme;

        /// <summary>
        /// The authority (the provider of a content URI).
        /// </summary>
        public string Authority => uri?.Authority;

        /// <summary>
        /// The decoded path.
        /// </summary>
        public string Path => uri == null ? text : System.Uri.UnescapeDataString(uri.AbsolutePath);

        /// <summary>
        /// The last segment of the path, decoded.
        /// </summary>
        public string LastPathSegment => Path?.Split('/').LastOrDefault(s => s.Length > 0);

        #endregion

        #region Methods

        /// <summary>
        /// Parses <paramref name="uriString"/>.
        /// </summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        /// <summary>
        /// The file URI of <paramref name="file"/>.
        /// </summary>
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);

        public override string ToString() => text;

        #endregion
    }
}
