/*
 * Stand-in for Mono.Android (not served by any registry here): configuration changes an activity handles.
 */
using System;

namespace Android.Content.PM
{
    /// <summary>
    /// The configuration changes an activity handles itself instead of being restarted.
    /// </summary>
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 128,
        ScreenLayout = 256,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
    }
}
