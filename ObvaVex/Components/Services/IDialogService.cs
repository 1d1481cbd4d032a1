/*
 * Asks the user: messages, text and integer inputs, choices from a list, files and folders.
 * Each platform has its own implementation.
 */
namespace ObvaVex.Components.Services
{
    public interface IDialogService
    {
        string[] BrowseFile(DialogFileSettings settings);
        string BrowseFolder(string defaultFolderName = null);
        void HideNotification();
        IDialog NonModalShowMessage(DialogMessageSettings settings);
        string RequestInput(DialogInputSettings settings);
        int? RequestInteger(DialogInputIntegerSettings settings);
        string SaveFile(DialogFileSettings settings);
        string[] SelectInput(DialogInputSettings settings);
        DialogResult ShowMessage(DialogMessageSettings settings);
        void ShowMessageAsync(DialogMessageSettings settings, int timeoutMilliseconds = 2000);
        void ShowNotification(DialogMessageSettings settings);
    }
}
