/*
 * Stand-in for Mono.Android (not served by any registry here): something that can be drawn.
 */
namespace Android.Graphics.Drawables
{
    /// <summary>
    /// Something that can be drawn: an image, a colour.
    /// </summary>
    public abstract class Drawable : Java.Lang.Object
    {
    }
}
