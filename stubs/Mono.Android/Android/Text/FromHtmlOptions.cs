/*
 * Stand-in for Mono.Android (not served by any registry here): how HTML becomes text.
 */
using System;

namespace Android.Text
{
    /// <summary>
    /// How HTML is turned into styled text.
    /// </summary>
    [Flags]
    public enum FromHtmlOptions
    {
        SeparatorLineBreakParagraph = 1,
    }
}
