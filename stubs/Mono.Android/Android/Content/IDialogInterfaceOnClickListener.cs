/*
 * Stand-in for Mono.Android (not served by any registry here): a listener of a dialog's items.
 */
namespace Android.Content
{
    /// <summary>
    /// Told when an item (or button) of a dialog is tapped.
    /// </summary>
    public interface IDialogInterfaceOnClickListener
    {
        /// <summary>
        /// <paramref name="which"/> of <paramref name="dialog"/> was tapped: an item index, or a <see cref="DialogButtonType"/>.
        /// </summary>
        void OnClick(IDialogInterface dialog, int which);
    }
}
