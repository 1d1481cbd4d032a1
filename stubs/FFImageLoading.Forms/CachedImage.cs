/*
 * Stand-in for FFImageLoading.Forms' CachedImage (not served by any registry here): an image view
 * that shows its Source as a Forms Image does; the caching and decoding are the platform's.
 */
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// An image whose source the platform loads through its image cache.
    /// </summary>
    public class CachedImage : Image
    {
        #region Properties

        /// <summary>
        /// Whether the platform decodes the image at the size of the view rather than at its own.
        /// </summary>
        public bool DownsampleToViewSize { get; set; }

        #endregion
    }
}
