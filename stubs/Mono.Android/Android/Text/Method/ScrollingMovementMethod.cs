/*
 * Stand-in for Mono.Android (not served by any registry here): scrolling over a text.
 */
namespace Android.Text.Method
{
    /// <summary>
    /// Scrolls a text view's text when its lines don't fit.
    /// </summary>
    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }
}
