/*
 * Stand-in for Mono.Android (not served by any registry here): ISO 15693 tags.
 */
using System.Linq;

namespace Android.Nfc.Tech
{
    /// <summary>
    /// An ISO 15693 (vicinity) tag, talked to with raw ISO 15693 request frames.
    /// </summary>
    public sealed class NfcV : BasicTagTechnology
    {
        private NfcV(Tag tag) : base(tag)
        {
        }

        /// <summary>
        /// The NfcV technology of <paramref name="tag"/>, or null when it has none.
        /// </summary>
        public static NfcV Get(Tag tag) => tag.GetTechList().Contains("android.nfc.tech.NfcV") ? new NfcV(tag) : null;
    }
}
