/*
 * Stand-in for Mono.Android (not served by any registry here): the audio streams.
 */
namespace Android.Media
{
    /// <summary>
    /// The audio stream a sound plays on (each has its own volume).
    /// </summary>
    public enum Stream
    {
        Notification = 5,
    }
}
