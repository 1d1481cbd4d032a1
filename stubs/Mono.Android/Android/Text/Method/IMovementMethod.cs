/*
 * Stand-in for Mono.Android (not served by any registry here): how a text view moves over its text.
 */
namespace Android.Text.Method
{
    /// <summary>
    /// How a text view answers the keys and touches that move over its text.
    /// </summary>
    public interface IMovementMethod
    {
    }
}
