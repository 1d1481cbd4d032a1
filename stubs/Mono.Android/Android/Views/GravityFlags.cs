/*
 * Stand-in for Mono.Android (not served by any registry here): where a view is placed.
 */
using System;

namespace Android.Views
{
    /// <summary>
    /// Where a view (or a popup) is placed against its anchor.
    /// </summary>
    [Flags]
    public enum GravityFlags
    {
        End = 8388613,
    }
}
