/*
 * Stand-in for Mono.Android (not served by any registry here): styled text.
 */
namespace Android.Text
{
    /// <summary>
    /// Text with styles over parts of it.
    /// </summary>
    public interface ISpanned : Java.Lang.ICharSequence
    {
    }
}
