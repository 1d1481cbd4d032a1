/*
 * Stand-in for Mono.Android (not served by any registry here): how an activity ended.
 */
namespace Android.App
{
    /// <summary>
    /// The result code an activity started for a result ends with.
    /// </summary>
    public enum Result
    {
        /// <summary>The activity was left without an answer.</summary>
        Canceled = 0,

        /// <summary>The activity gave its answer.</summary>
        Ok = -1,
    }
}
