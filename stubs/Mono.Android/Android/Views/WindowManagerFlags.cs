/*
 * Stand-in for Mono.Android (not served by any registry here): flags of a window.
 */
using System;

namespace Android.Views
{
    /// <summary>
    /// Flags of a window.
    /// </summary>
    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 67108864,
        DrawsSystemBarBackgrounds = int.MinValue,
    }
}
