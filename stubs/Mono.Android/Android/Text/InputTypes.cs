/*
 * Stand-in for Mono.Android (not served by any registry here): the kinds of text a field takes.
 */
using System;

namespace Android.Text
{
    /// <summary>
    /// The class and variation of the text a field takes, which picks the keyboard.
    /// </summary>
    [Flags]
    public enum InputTypes
    {
        ClassText = 0x1,
        ClassNumber = 0x2,
        ClassPhone = 0x3,
        NumberVariationPassword = 0x10,
        TextVariationEmailAddress = 0x20,
        TextVariationPassword = 0x80,
        NumberFlagDecimal = 0x2000,
    }
}
