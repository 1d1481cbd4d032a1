/*
 * Stand-in for Mono.Android (not served by any registry here): the outcome of a text-to-speech call.
 */
namespace Android.Speech.Tts
{
    /// <summary>
    /// The outcome of a text-to-speech call.
    /// </summary>
    public enum OperationResult
    {
        Error = -1,
        Success = 0,
    }
}
