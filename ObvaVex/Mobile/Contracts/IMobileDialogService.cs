/*
 * Extends IDialogService with file browsing and saving, a progress dialog that HideDialog closes,
 * and a request for two inputs at once.
 */
using ObvaVex.Components.Services;
using System.Collections.Generic;
using System.IO;

namespace ObvaVex.Mobile.Contracts
{
    public interface IMobileDialogService : IDialogService
    {
        Stream BrowseFile(string title, string defaultFileName, string defaultExtension, out string fileName);

        bool SaveFile(string path);

        /// <summary>
        /// These defaults apply only to calls made through this interface;
        /// XamarinFormsDialogService declares the same method with no defaults.
        /// </summary>
        void ShowDialog(string title = null, string message = null, bool indeterminate = true, int progress = 0, int total = 0, bool cancellable = false, string progressFormatter = null);

        List<string> RequestMultipleInput(string title, EntryInputData firstEntryDayta, EntryInputData secondEntryData);

        void HideDialog();
    }
}
