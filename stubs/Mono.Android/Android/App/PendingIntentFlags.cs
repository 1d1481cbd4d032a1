/*
 * Stand-in for Mono.Android (not served by any registry here): how a pending intent is made.
 */
using System;

namespace Android.App
{
    /// <summary>
    /// How a pending intent is made when one for the same intent exists.
    /// </summary>
    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
    }
}
