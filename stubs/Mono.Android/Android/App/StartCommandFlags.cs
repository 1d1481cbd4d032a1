/*
 * Stand-in for Mono.Android (not served by any registry here): how a service start is delivered.
 */
using System;

namespace Android.App
{
    /// <summary>
    /// How a start request is delivered to a service.
    /// </summary>
    [Flags]
    public enum StartCommandFlags
    {
        Redelivery = 1,
        Retry = 2,
    }
}
