/*
 * The device-name and Bluetooth-password screens (SetDeviceNameViewModel, SetBlePasswordViewModel)
 * as the app opens them, on the mobile workspace of the controller stand-in connected over the
 * Bluetooth LE stand-in; the person at the stand-in phone types into their dialogs.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using ObvaVex;
using ObvaVex.Communication;
using Rendarel.Resources;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class SetDeviceNameBlePasswordTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);
        private readonly BLEConfig config = new BLEConfig();
        private readonly Plugin.BluetoothLE.Peripheral device;

        public SetDeviceNameBlePasswordTests()
        {
            device = new Plugin.BluetoothLE.Peripheral("Boiler", "127.0.0.1", session.Controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            device.AddCharacteristic(config.ServiceUuid, config.PasswordUuid, Encoding.UTF8.GetBytes("00000000"));
            session.ConnectMobile(new CommChannelBluetoothLE(device, config), Guid.NewGuid().ToString(), "1");
            session.Choose("Operator");
        }

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        [Fact]
        public void ANameTooLongCannotBeConfirmed_AShorterOneRenamesTheDevice()
        {
            var renaming = Task.Run(IoC.Instance.Resolve<SetDeviceNameViewModel>().SetDeviceName);
            AlertDialog dialog = session.NextInput();
            var name = dialog.FindViewById<EditText>(ObvaVex.Mobile.Resource.Id.entryDialogEditText);
            DeviceUser.Type(name, "Boiler of the north wing");
            Assert.Equal(RendarelStrings.NameTooLong, name.Error);
            Assert.False(DeviceUser.Click(dialog, DialogButtonType.Positive));
            DeviceUser.Type(name, "Boiler 2");
            Assert.True(DeviceUser.Click(dialog, DialogButtonType.Positive));
            Assert.True(renaming.Wait(10000));
            Assert.Equal(("Boiler 2", "Boiler 2"), (device.Name, session.Mobile.BleDeviceName));
        }

        [Fact]
        public void ANewPasswordIsWrittenToTheDevice_WhichIsThenDisconnected()
        {
            var closed = new ManualResetEventSlim();
            session.Mobile.Disconnected += (sender, e) => closed.Set();
            IoC.Instance.Resolve<SetBlePasswordViewModel>().SetBlePassword();
            session.Type("12345678");
            session.Confirm(RendarelStrings.OperationComplete);
            Assert.True(closed.Wait(10000));
            Assert.Equal("12345678", Encoding.UTF8.GetString(device.Value(config.ServiceUuid, config.PasswordUuid)));
        }
    }
}
