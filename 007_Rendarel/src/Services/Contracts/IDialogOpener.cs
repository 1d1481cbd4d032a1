/*
 * Dialogs of the platform's own that the app opens (a comparison of two lists of versions).
 * The platform layer implements it (DroidDialogOpener).
 */
using System.Collections.Generic;
using ObvaVex.Components.Services;

namespace Rendarel.Services.Contracts
{
    /// <summary>
    /// Opens the platform's own dialogs
    /// </summary>
    public interface IDialogOpener
    {
        /// <summary>
        /// Shows two lists side by side (e.g. the versions of the device and those of a file)
        /// </summary>
        /// <returns>True if the user confirmed</returns>
        bool ShowDialog(List<string> firstList, List<string> secondList, MinimalDialogSettings dialogSettings);
    }
}
