/*
 * A dialog shown without blocking its caller, to be closed later.
 */
namespace ObvaVex.Components.Services
{
    public interface IDialog
    {
        /// <summary>
        /// Closes the dialog
        /// </summary>
        void Close();
    }
}
