/*
 * The button that closed a dialog. OK is 1: views compare the numeric result with it.
 */
namespace ObvaVex.Components.Services
{
    public enum DialogResult
    {
        None = 0,
        OK = 1,
        Ok = OK,
        Cancel,
        Yes,
        YesAll,
        No,
        NoAll,
        Ignore,
        Retry,
        Fail,
        SecondButton,
    }
}
