/*
 * Stand-in for Mono.Android (not served by any registry here): how a window makes room for the keyboard.
 */
using System;

namespace Android.Views
{
    /// <summary>
    /// How a window makes room for the keyboard.
    /// </summary>
    [Flags]
    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32,
    }
}
