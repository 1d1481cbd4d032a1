/*
 * Names the supported tag technologies, with Unknown as the zero default.
 */
namespace ObvaVex.Mobile.NFC
{
    public enum SyteriaNFCTech
    {
        Unknown = 0,
        MifareUltralight = 1,
        NfcV = 2
    }
}
