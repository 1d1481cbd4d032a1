/*
 * Stand-in for Mono.Android (not served by any registry here): MIFARE Ultralight (NTAG) tags.
 */
using System.Linq;

namespace Android.Nfc.Tech
{
    /// <summary>
    /// A MIFARE Ultralight compatible tag (such as an NTAG), talked to with raw NfcA frames.
    /// </summary>
    public sealed class MifareUltralight : BasicTagTechnology
    {
        private MifareUltralight(Tag tag) : base(tag)
        {
        }

        /// <summary>
        /// How long in ms an exchange waits for the answer.
        /// </summary>
        public int Timeout { get; set; }

        /// <summary>
        /// The longest frame the phone's controller sends or receives.
        /// </summary>
        public int MaxTransceiveLength => 253;

        /// <summary>
        /// The MifareUltralight technology of <paramref name="tag"/>, or null when it has none.
        /// </summary>
        public static MifareUltralight Get(Tag tag) => tag.GetTechList().Contains("android.nfc.tech.MifareUltralight") ? new MifareUltralight(tag) : null;

        /// <summary>
        /// Writes the four bytes of <paramref name="data"/> to page <paramref name="pageOffset"/> (WRITE command).
        /// </summary>
        public void WritePage(int pageOffset, byte[] data) => Transceive(new byte[] { 0xA2, (byte)pageOffset }.Concat(data.Take(4)).ToArray());
    }
}
