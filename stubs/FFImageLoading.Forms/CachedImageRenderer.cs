/*
 * Stand-in for FFImageLoading.Forms.Platform's CachedImageRenderer (not served by any registry
 * here): the platform part of CachedImage. Off a phone nothing renders a view; Init registers the
 * renderer with Forms, as the platform's export attribute does.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FFImageLoading.Forms.Platform
{
    /// <summary>
    /// The platform renderer of <see cref="CachedImage"/>.
    /// </summary>
    public class CachedImageRenderer : IRegisterable
    {
        #region Methods

        /// <summary>
        /// Registers the renderer of <see cref="CachedImage"/>.
        /// </summary>
        /// <param name="enableFastRenderer">Whether the platform's fast renderer is used (null: its default).</param>
        public static void Init(bool? enableFastRenderer)
        {
            Registrar.Registered.Register(typeof(CachedImage), typeof(CachedImageRenderer));
        }

        #endregion
    }
}
