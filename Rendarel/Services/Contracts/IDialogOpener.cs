/*
 * Opens the app's own dialogs: a parameter's value editor, an alarm's detail, a package's detail
 * and the comparison of two lists.
 */
using System.Collections.Generic;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Components.Services;
using Rendarel.ViewModels.DataModel;

namespace Rendarel.Services.Contracts
{
    public interface IDialogOpener
    {
        /// <summary>
        /// Shows the editor of the parameter's value
        /// </summary>
        void ShowDialog(Parameter parameter);
        /// <summary>
        /// Shows the detail of the alarm
        /// </summary>
        void ShowDialog(AlarmInfoModel alarm);
        /// <summary>
        /// Shows the detail of the package
        /// </summary>
        void ShowDialog(PackageAdapter package);
        /// <summary>
        /// Shows the two lists side by side and waits for the user
        /// </summary>
        /// <returns>True if the user confirmed</returns>
        bool ShowDialog(List<string> firstList, List<string> secondList, MinimalDialogSettings dialogSettings);
    }
}
