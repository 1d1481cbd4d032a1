/*
 * Stand-in for Mono.Android (not served by any registry here): how the keyboard is shown.
 */
using System;

namespace Android.Views.InputMethods
{
    /// <summary>
    /// How the keyboard is asked to show.
    /// </summary>
    [Flags]
    public enum ShowFlags
    {
        Implicit = 1,
        Forced = 2,
    }
}
