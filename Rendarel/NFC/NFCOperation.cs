/*
 * The state of a request to the NFC manager: each operation, and its *Performed value once done.
 */
namespace Rendarel.NFC
{
    /// <summary>
    /// Operation of an NFC request.
    /// </summary>
    public enum NFCOperation
    {
        Auth,
        AuthPerformed,
        ReadHeader,
        ReadHeaderPerformed,
        ReadParametersData,
        ReadParametersDataPerformed,
        ReadHeaderAndCacheData,
        ReadHeaderAndCacheDataPerformed,
        ReadCachedParametersData,
        ReadCachedParametersDataPerformed,
        Write,
        WritePerformed,
        WriteHeader,
        WriteHeaderPerformed,
        SetPassword,
        SetPasswordPerformed,
        ChangePassword,
        ChangePasswordPerformed,
        RemovePassword,
        RemovePasswordPerformed
    }
}
