/*
 * Stand-in for Mono.Android (not served by any registry here): the buttons of a dialog.
 */
namespace Android.Content
{
    /// <summary>
    /// The buttons of a dialog.
    /// </summary>
    public enum DialogButtonType
    {
        Positive = -1,
        Negative = -2,
        Neutral = -3,
    }
}
