/*
 * Stand-in for Mono.Android (not served by any registry here): how a service is bound.
 */
using System;

namespace Android.Content
{
    /// <summary>
    /// How a service is bound.
    /// </summary>
    [Flags]
    public enum Bind
    {
        AutoCreate = 1,
    }
}
