/*
 * Stand-in for Mono.Android (not served by any registry here): how the keyboard is hidden.
 */
using System;

namespace Android.Views.InputMethods
{
    /// <summary>
    /// How the keyboard is asked to hide.
    /// </summary>
    [Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
        ImplicitOnly = 1,
        NotAlways = 2,
    }
}
