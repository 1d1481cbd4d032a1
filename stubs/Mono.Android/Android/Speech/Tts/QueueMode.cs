/*
 * Stand-in for Mono.Android (not served by any registry here): how a phrase is queued.
 */
namespace Android.Speech.Tts
{
    /// <summary>
    /// How a new phrase is queued: after the others, or in their place.
    /// </summary>
    public enum QueueMode
    {
        Flush = 0,
        Add = 1,
    }
}
