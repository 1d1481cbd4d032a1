/*
 * Stand-in for Mono.Android (not served by any registry here): an image in memory.
 */
using System.IO;

namespace Android.Graphics
{
    /// <summary>
    /// An image. The stand-in keeps the PNG file it was decoded from.
    /// </summary>
    public sealed class Bitmap : Java.Lang.Object
    {
        #region Fields

        private readonly byte[] png;

        #endregion

        #region Constructors

        internal Bitmap(byte[] png)
        {
            this.png = png;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the image to <paramref name="stream"/> in <paramref name="format"/>; the stand-in
        /// writes PNG only, and answers false for the other formats.
        /// </summary>
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            if (format != CompressFormat.Png)
                return false;
            stream.Write(png, 0, png.Length);
            return true;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// The formats an image is written in.
        /// </summary>
        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp,
        }

        #endregion
    }
}
