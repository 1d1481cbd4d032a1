/*
 * Stand-in for Mono.Android (not served by any registry here): what a wake lock keeps on.
 */
using System;

namespace Android.OS
{
    /// <summary>
    /// What a wake lock keeps running.
    /// </summary>
    [Flags]
    public enum WakeLockFlags
    {
        Partial = 1,
    }
}
