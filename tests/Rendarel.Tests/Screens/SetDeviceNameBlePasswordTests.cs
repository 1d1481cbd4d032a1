/*
 * The device-name and Bluetooth-password screens (SetDeviceNameViewModel, SetBlePasswordViewModel)
 * as the app opens them, on the mobile workspace of the controller stand-in connected over the
 * Bluetooth LE stand-in (its node asked; a wrong one is reported on the connection screen, ConnectionTests); the person at the stand-in phone types
 * into their dialogs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Applica.Resources;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Communication;
using Rendarel.Resources;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    /// <summary>
    /// Each test builds one BLE peripheral that relays to the session controller's RTU port, and
    /// one channel over it; both belong to the test instance.
    /// </summary>
    public sealed class SetDeviceNameBlePasswordTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);
        /// <summary>
        /// The same config gives the service, write, notify and password UUIDs to both the
        /// peripheral and the channel, so the two always agree.
        /// </summary>
        private readonly BLEConfig config = new BLEConfig();
        private readonly Plugin.BluetoothLE.Peripheral device;
        private readonly CommChannelBluetoothLE channel;

        public SetDeviceNameBlePasswordTests()
        {
            // The peripheral relays to the controller's RTU port on localhost, so Modbus requests
            // sent over the BLE channel reach the session's own controller.
            device = new Plugin.BluetoothLE.Peripheral("Boiler", "127.0.0.1", session.Controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            var information = new Guid("0000180A-0000-1000-8000-00805F9B34FB"); // the Device Information Service: model number, manufacturer
            device.AddCharacteristic(information, new Guid("00002A24-0000-1000-8000-00805F9B34FB"), Encoding.UTF8.GetBytes("CTRL-1"));
            device.AddCharacteristic(information, new Guid("00002A29-0000-1000-8000-00805F9B34FB"), Encoding.UTF8.GetBytes("Maker"));
            // The password characteristic starts with eight zero characters; the password test
            // later reads the changed value back from it.
            device.AddCharacteristic(config.ServiceUuid, config.PasswordUuid, Encoding.UTF8.GetBytes("00000000"));
            // Building the channel does not connect anything; each test connects through Connect.
            channel = new CommChannelBluetoothLE(device, config);
        }

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        // Connects the device as the connection screen does, on node 1, and logs in as the operator
        private void Connect()
        {
            // The last argument is the node, 1, given as the connection screen would; the login
            // profile is then picked from the dialog that follows.
            session.ConnectMobile(channel, Guid.NewGuid().ToString(), "1");
            session.Choose("Operator");
        }

        [Fact]
        public void ANameTooLongCannotBeConfirmed_AShorterOneRenamesTheDevice()
        {
            Connect();
            // SetDeviceName waits on its dialog, so it runs on a task while this thread types into
            // the dialog and clicks its buttons.
            var renaming = Task.Run(IoC.Instance.Resolve<SetDeviceNameViewModel>().SetDeviceName);
            AlertDialog dialog = session.NextInput();
            var name = dialog.FindViewById<EditText>(ObvaVex.Mobile.Resource.Id.entryDialogEditText);
            // This 24-character name must show the NameTooLong error in the field, and the
            // positive button must then not close the dialog.
            DeviceUser.Type(name, "Boiler of the north wing");
            Assert.Equal(RendarelStrings.NameTooLong, name.Error);
            Assert.False(DeviceUser.Click(dialog, DialogButtonType.Positive));
            DeviceUser.Type(name, "Boiler 2");
            Assert.True(DeviceUser.Click(dialog, DialogButtonType.Positive));
            // The rename task ends only after the dialog has closed on an accepted name.
            Assert.True(renaming.Wait(10000));
            // The new name must reach both the peripheral and the workspace's record of the BLE
            // name.
            Assert.Equal(("Boiler 2", "Boiler 2"), (device.Name, session.Mobile.BleDeviceName));
            // One of the queued log files for the device's serial number must contain the new
            // name.
            Assert.Contains(Directory.GetFiles(CommissioningConstants.LogQueueDirectory, "*_0x0000000000ABCDEF.ini"), file => File.ReadAllText(file).Contains("Boiler 2"));
            var info = IoC.Instance.Resolve<InfoViewModel>(); // the info screen shows the device's information service
            string Device(string field) => info.DeviceInfos.Single(row => row.Name == field).Value;
            // These are the model and manufacturer values that the constructor put on the
            // peripheral.
            Assert.Equal(("CTRL-1", "Maker"), (Device(ApplicaStrings.BLEModel), Device(ApplicaStrings.BLEManufacturer)));
        }

        [Fact]
        public void ANewPasswordTooShortIsRefused_OneOfEightCharactersIsWrittenToTheDevice_WhichIsThenDisconnected()
        {
            Connect();
            // Set when the workspace reports the disconnect that follows the password change.
            var closed = new ManualResetEventSlim();
            session.Mobile.Disconnected += (sender, e) => closed.Set();
            // The call is made on the test thread; session.Type and session.Confirm answer its
            // dialogs one after another.
            IoC.Instance.Resolve<SetBlePasswordViewModel>().SetBlePassword();
            session.Type("short");
            // "short" has five characters, so the eight-character rule message appears and a new
            // password is asked for.
            session.Confirm(string.Format(ApplicaStrings.PasswordMustBeOfNCharacters, 8));
            session.Type("12345678");
            session.Confirm(RendarelStrings.OperationComplete);
            Assert.True(closed.Wait(10000));
            // The peripheral's stored password characteristic must hold the new value.
            Assert.Equal("12345678", Encoding.UTF8.GetString(device.Value(config.ServiceUuid, config.PasswordUuid)));
        }
    }
}
