/*
 * Stand-in for Mono.Android (not served by any registry here): how an activity is launched.
 */
namespace Android.Content.PM
{
    /// <summary>
    /// How an activity is launched when an instance of it is already in the task.
    /// </summary>
    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
    }
}
