/*
 * The set of buttons a message dialog offers. Several spellings of one set share a value.
 */
namespace ObvaVex.Components.Services
{
    public enum DialogButton
    {
        None,
        OK,
        Ok = OK,
        Okay = OK,
        Yes = OK,
        OKCancel,
        OkCancel = OKCancel,
        YesNo,
        YesNoCancel,
        YesNoAll,
        YesNoCancelIgnore,
        IgnoreAllRetryFail,
        RetryAbortFail,
    }
}
