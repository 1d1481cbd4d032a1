/*
 * A view that tells whether it has been hidden.
 */
namespace ObvaVex.Mobile.Views.Contracts
{
    public interface IIsDisappeared
    {
        bool IsDisappeared { get; }
    }
}
