namespace Rendarel.UI.ViewModels
{
    using System.Text;
    using Rendarel.Resources;
    using Rendarel.ViewModels.BaseClasses;
    using ObvaVex.Communication;
    using ObvaVex.Components.Services;

    /// <summary>
    /// ViewModel class providing all the logic for the SetDeviceNameView.
    /// </summary>
    /// <seealso cref="BaseMobileNavigableViewModel" />
    public class SetDeviceNameViewModel : BaseMobileNavigableViewModel
    {
        /// <summary>
        /// Sets the name of the device.
        /// </summary>
        public void SetDeviceName()
        {
            if (!(MobileWorkspace.Channel is CommChannelBluetoothLE))
            {
                return;
            }

            // Request for a name
            var name = DialogService.RequestInput(new DialogInputSettings(RendarelStrings.NewDeviceNameRequest, null, DialogInputType.Text, RendarelStrings.Name, this.Validate));
            if (name == null)
            {
                return;
            }

            var operationResult = false;
            LoadingService.ExecuteOperation(new LoadingOperation(RendarelStrings.PleaseWait, RendarelStrings.Loading, 1000), () =>
            {
                // Set the name
                operationResult = MobileWorkspace.SetBleName(name);
            });

            DialogService.ShowMessageAsync(new DialogMessageSettings(
                operationResult ? RendarelStrings.OperationComplete : RendarelStrings.UnableToCompleteOperation,
                DialogMessageType.Information,
                DialogButton.OK),
                2000);
        }

        /// <summary>
        /// Validates the specified name.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private string Validate(string name)
        {
            var nameLength = Encoding.UTF8.GetByteCount(name ?? string.Empty);
            if (nameLength > 16)
            {
                return RendarelStrings.NameTooLong;
            }

            return null;
        }
    }
}
