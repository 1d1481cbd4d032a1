/*
 * Stand-in for Mono.Android (not served by any registry here): an Android activity.
 */
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// A screen of the app; its lifecycle comes with the Android layer.
    /// </summary>
    public class Activity : Context
    {
    }
}
