/*
 * Stand-in for Mono.Android (not served by any registry here): a dialog as its listeners see it.
 */
namespace Android.Content
{
    /// <summary>
    /// A dialog, as handed to its listeners.
    /// </summary>
    public interface IDialogInterface
    {
        /// <summary>
        /// Takes the dialog off the screen.
        /// </summary>
        void Dismiss();
    }
}
