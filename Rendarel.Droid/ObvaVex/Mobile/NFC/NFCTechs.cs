/*
 * Holds the fully qualified Android NFC technology class names, the strings that Tag.GetTechList
 * reports, so a tag's tech list can be compared against these constants.
 */
namespace ObvaVex.Mobile.NFC
{
    public static class NFCTechs
    {
        public const string IsoDep = "android.nfc.tech.IsoDep";
        public const string NfcA = "android.nfc.tech.NfcA";
        public const string NfcB = "android.nfc.tech.NfcB";
        public const string NfcF = "android.nfc.tech.NfcF";
        public const string NfcV = "android.nfc.tech.NfcV";
        public const string Ndef = "android.nfc.tech.Ndef";
        public const string NdefFormatable = "android.nfc.tech.NdefFormatable";
        public const string MifareClassic = "android.nfc.tech.MifareClassic";
        public const string MifareUltralight = "android.nfc.tech.MifareUltralight";
    }
}
