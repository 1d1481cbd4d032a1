/*
 * Sets the device clock from the mobile device's current time, but only after three checks pass.
 * The first monitoring pass must be complete, no watched parameter may have unapplied changes, and
 * the user must confirm with Yes. The write runs under a loading indicator and records whether it
 * succeeded. After a short delay, what the user sees depends on whether the connection is still
 * alive.
 */
namespace Rendarel.UI.ViewModels
{
    using System;
    using System.Linq;
    using Rendarel.Resources;
    using Rendarel.ViewModels.BaseClasses;
    using ObvaVex.Commissioning.BusinessModels;
    using ObvaVex.Commissioning.ViewModels;
    using ObvaVex.Components.Services;
    using ObvaVex.Utils;

    /// <summary>
    /// ViewModel class providing all the logic for setting the device time.
    /// </summary>
    /// <seealso cref="BaseMobileNavigableViewModel" />
    public class SetTimeViewModel : BaseMobileNavigableViewModel
    {
        /// <summary>
        /// Sets the current time.
        /// </summary>
        public void SetTime()
        {
            if (!MobileWorkspace.FirstMonitoringCompleted)
            {
                // The workspace is not yet completely initialized
                DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.InitializingParameters, DialogMessageType.Information));
                return;
            }

            // Counts parameters that are modified and have a watch; even one blocks the operation
            // until the changes are applied or reverted.
            var modifiedParameterCount = MobileWorkspace.ActiveProfile.Parameters.Where(parameter => parameter.IsModified && parameter.Watch != null).ToList().Count();
            if (modifiedParameterCount > 0)
            {
                // There are pending parameter changes
                DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.UnableToCompleteOperation + Environment.NewLine + RendarelStrings.PleaseApplyOrRevertChanges, DialogMessageType.Information));
                return;
            }

            // Ask for confirmation
            if (this.DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.SetTimeRequest, null, DialogMessageType.Question, DialogButton.YesNoCancel)) != DialogResult.Yes)
            {
                return;
            }

            bool success = false;
            var loading = new LoadingOperation(RendarelStrings.Loading, RendarelStrings.Loading, 100);
            // The action writes its result into success, which is read afterwards to choose the
            // message.
            LoadingService.ExecuteOperation(loading, () =>
            {
                // Set the current time from the mobile device
                success = MobileWorkspace.SetCurrentTime();
            });

            // Wait while processing
            TaskUtils.Delay(250);

            // When the connection is gone, an NFC popup asks the user to approach the device to
            // write, and the success result is not shown; otherwise a saved or error message is
            // displayed.
            if (!MobileWorkspace.IsConnectionAlive)
            {
                var popClass = ObvaVex.IoC.Instance.Resolve<NfcPopupViewModel>();
                popClass.Title = RendarelStrings.ApproachNFCToWrite;
                popClass.NfcRequest = NfcRequest.Write;
                popClass.Appear();
            }
            else
            {
                DialogService.ShowMessageAsync(
                    new DialogMessageSettings(
                        message: success ? RendarelStrings.Saved : RendarelStrings.UnknownError,
                        messageType: success ? DialogMessageType.Success : DialogMessageType.Error),
                    2000);
            }
        }
    }
}
