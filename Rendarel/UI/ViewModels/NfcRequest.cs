/*
 * The request that the NFC popup sends to the NFC manager when it is set.
 */
namespace Rendarel.UI.ViewModels
{
    /// <summary>
    /// Request of the NFC popup.
    /// </summary>
    public enum NfcRequest
    {
        /// <summary>
        /// No request: the popup's default.
        /// </summary>
        None = 0,
        Read,
        Write,
        Auth
    }
}
