/*
 * Stand-in for Mono.Android (not served by any registry here): a Java character sequence.
 */
namespace Java.Lang
{
    /// <summary>
    /// A readable sequence of characters (a string, or styled text); its text is its ToString().
    /// </summary>
    public interface ICharSequence
    {
    }
}
