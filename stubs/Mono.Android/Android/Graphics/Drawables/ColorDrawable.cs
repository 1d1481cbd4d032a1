/*
 * Stand-in for Mono.Android (not served by any registry here): a plain colour to draw.
 */
namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Fills its area with one colour.
    /// </summary>
    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }
}
