/*
 * Stand-in for Mono.Android (not served by any registry here): an image to draw.
 */
namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Draws an image.
    /// </summary>
    public class BitmapDrawable : Drawable
    {
        internal BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }
}
