/*
 * Stand-in for Mono.Android (not served by any registry here): an object that can travel in an intent.
 */
namespace Android.OS
{
    /// <summary>
    /// An object that can be put into an intent as an extra.
    /// </summary>
    public interface IParcelable
    {
    }
}
