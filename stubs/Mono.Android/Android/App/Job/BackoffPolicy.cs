/*
 * Stand-in for Mono.Android (not served by any registry here): how a failed job is retried.
 */
namespace Android.App.Job
{
    /// <summary>
    /// How the wait before a failed job runs again grows.
    /// </summary>
    public enum BackoffPolicy
    {
        Linear = 0,
        Exponential = 1,
    }
}
