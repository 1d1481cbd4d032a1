/*
 * Shorter forms of the dialog service's messages, for a text that is already localized.
 */
namespace ObvaVex.Components.Services
{
    public static class DialogServiceExtensions
    {
        /// <summary>
        /// Shows a localized message with an OK button
        /// </summary>
        public static DialogResult ShowLocalizedMessage(this IDialogService dialogService, string message, DialogMessageType messageType)
            => dialogService.ShowMessage(new DialogMessageSettings(message, messageType));

        /// <summary>
        /// Shows a message with the buttons given
        /// </summary>
        public static DialogResult ShowMessage(this IDialogService dialogService, string message, DialogMessageType messageType, DialogButton buttons)
            => dialogService.ShowMessage(new DialogMessageSettings(message, messageType, buttons));
    }
}
