/*
 * Stand-in for Mono.Android (not served by any registry here): what reader mode polls for.
 */
using System;

namespace Android.Nfc
{
    /// <summary>
    /// The tag technologies that reader mode polls for.
    /// </summary>
    [Flags]
    public enum NfcReaderFlags
    {
        NfcA = 0x1,
        NfcV = 0x8,
    }
}
