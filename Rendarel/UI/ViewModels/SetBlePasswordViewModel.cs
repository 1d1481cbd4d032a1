/*
 * Changes the Bluetooth password of the connected device, but only when the workspace channel is a
 * CommChannelBluetoothLE; otherwise it returns without any feedback. Under a loading indicator it
 * sends MobileWorkspace.SetBlePassword to the channel. A true result closes the workspace and
 * reports completion, and a false result reports failure.
 */
namespace Rendarel.UI.ViewModels
{
    using Rendarel.Resources;
    using Rendarel.ViewModels.BaseClasses;
    using ObvaVex.Communication;
    using ObvaVex.Components.Services;

    /// <summary>
    /// ViewModel class providing all the logic for setting the Bluetooth password.
    /// </summary>
    /// <seealso cref="BaseMobileNavigableViewModel" />
    public class SetBlePasswordViewModel : BaseMobileNavigableViewModel
    {
        /// <summary>
        /// Sets the Bluetooth's password.
        /// </summary>
        public void SetBlePassword()
        {
            if (!(this.MobileWorkspace.Channel is CommChannelBluetoothLE bluetoothChannel))
            {
                return;
            }

            // Show loading
            var loading = new LoadingOperation(title: null, message: RendarelStrings.Bluetooth);
            LoadingService.ExecuteOperationAsync(loading, () =>
            {
                bool? operationResult = bluetoothChannel.SetChannelPassword(MobileWorkspace.SetBlePassword);
                // A null result shows no message at all; only true or false produce a dialog.
                if (operationResult != null)
                {
                    if ((bool)operationResult)
                    {
                        MobileWorkspace.Close();
                        DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.OperationComplete, DialogMessageType.Information));
                    }
                    else
                    {
                        DialogService.ShowMessage(new DialogMessageSettings(RendarelStrings.UnableToCompleteOperation, DialogMessageType.Information));
                    }
                }
            });
        }
    }
}
