/*
 * Stand-in for Mono.Android (not served by any registry here): what becomes of a started service the system stops.
 */
namespace Android.App
{
    /// <summary>
    /// What the system does with a started service that it had to stop.
    /// </summary>
    public enum StartCommandResult
    {
        Sticky = 1,
    }
}
