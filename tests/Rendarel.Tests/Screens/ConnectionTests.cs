/*
 * The home screen (ConnectionViewModel) as the app shows it on start, with the controller stand-in
 * on the network and over the Bluetooth LE stand-in, a Pgdx display, the Armilla cloud and an NFC tag that the phone's reader
 * (SToneNFC) reads.
 * Its Bluetooth and Wi-Fi tabs turn the radio on through the Android layer (008 Droid): the tests pick
 * the device that the scan or the mDNS browse lists, as the user does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.Nfc;
using Android.Widget;
using Applica.Resources;
using ArmillaCloud;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using NfcTag;
using PgdxDisplay;
using Plugin.BluetoothLE;
using Rendarel.Droid.NFC;
using Rendarel.NFC;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using Tmds.MDns;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class ConnectionTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        // The connect page in the app's detail page
        private static ConnectionViewModel Home() => (ConnectionViewModel)((ConnectionView)WorkspaceSession.Shown).BindingContext;

        /// <summary>
        /// An announcement on loopback whose host name is built from the port. For example, port
        /// 5020 gives "ctrl-5020". The port is cast to ushort, and the TXT records are passed as
        /// given.
        /// </summary>
        private static ServiceAnnouncement Host(string type, int port, params string[] txt)
            => new ServiceAnnouncement { Type = type, Hostname = "ctrl-" + port, Addresses = { IPAddress.Loopback }, Port = (ushort)port, Txt = txt };

        private void Loaded(string speed = "1500")
        {
            session.Choose("Operator");
            // Chooses the Operator profile, then waits up to twenty seconds for the data and for
            // Speed to reach the expected value: 1500 by default, 1200 for the display.
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.DataLoaded && session.Mobile.ActiveProfile?.GetParameter("Speed")?.Value == speed, 20000));
        }

        /// <summary>
        /// Walks the logical tree depth-first, with the element itself first.
        /// </summary>
        private static IEnumerable<Element> Tree(Element element) => new[] { element }.Concat(((IElementController)element).LogicalChildren.SelectMany(Tree));

        [Fact]
        public void AControllerOnTheNetworkOrOverBluetoothIsAskedItsNode_AnOutOfRangeOneRefused_AndLoaded()
        {
            // The Wi-Fi tab turns the phone's Wi-Fi on and lists the controller that the network announces; the person taps it
            var wifi = (WifiManager)Android.App.Application.Context.GetSystemService(Context.WifiService);
            // Wi-Fi is turned off first, so the next check proves that the tab turned it on.
            wifi.SetWifiEnabled(false);
            ConnectionViewModel home = Home();
            home.CmdWIFIPage.Execute(null);
            Assert.True(wifi.IsWifiEnabled);
            var controller = Host("_modbus._tcp", session.Controller.TcpPort);
            LocalNetwork.Announce(controller);
            try
            {
                Assert.True(SpinWait.SpinUntil(() => home.Networks.Contains(controller), 10000));
                // Sets the selection on the one ListView bound to Networks, as a tap would.
                Tree(WorkspaceSession.Shown).OfType<Xamarin.Forms.ListView>().Single(list => list.ItemsSource == home.Networks).SelectedItem = controller;
            }
            finally
            {
                // Withdrawn even if the wait fails, so the announcement does not outlive the test.
                LocalNetwork.Withdraw(controller);
            }
            AlertDialog dialog = session.NextInput();
            var node = dialog.FindViewById<EditText>(ObvaVex.Mobile.Resource.Id.entryDialogEditText);
            DeviceUser.Type(node, "248");
            // 248 is outside the 1–247 node range, so the field shows the range error and the
            // positive button does not close the dialog.
            Assert.Equal(string.Format(ApplicaStrings.ValueMustBeBetween, 1, 247), node.Error);
            Assert.False(DeviceUser.Click(dialog, DialogButtonType.Positive));
            DeviceUser.Type(node, "1");
            Assert.True(DeviceUser.Click(dialog, DialogButtonType.Positive));
            Loaded();
            // Closing the workspace returns to the home page for the Bluetooth path.
            session.CloseMobile();

            var config = new BLEConfig();
            // The peripheral forwards to the controller's RTU port and uses the service, write and
            // notify UUIDs of the app's BLE configuration.
            var device = new Plugin.BluetoothLE.Peripheral("Boiler", "127.0.0.1", session.Controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            ((Adapter)CrossBleAdapter.Current).AddPeripheral(device, -60);
            home = Home();
            // Wraps this peripheral's scan result, as the scan list would.
            home.SelectedBLEDevice = new Rendarel.ViewModels.DataModel.BleDeviceAdapter(CrossBleAdapter.Current.Scan().First(result => result.Device == device));
            home.SelectedBleItemChangedCommand.Execute(null);
            session.Type("1");
            Loaded();
            Assert.Equal("Boiler", session.Mobile.BleDeviceName);
        }

        [Fact]
        public void ADeviceOverBluetoothThatDoesNotAnswerAtTheTypedNodeIsReported()
        {
            var config = new BLEConfig();
            var device = new Plugin.BluetoothLE.Peripheral("Boiler", "127.0.0.1", session.Controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            ((Adapter)CrossBleAdapter.Current).AddPeripheral(device, -60);
            ConnectionViewModel home = Home();
            home.SelectedBLEDevice = new Rendarel.ViewModels.DataModel.BleDeviceAdapter(CrossBleAdapter.Current.Scan().First(result => result.Device == device));
            home.SelectedBleItemChangedCommand.Execute(null);
            session.Type("9");
            // Nothing answers at node 9, so loading fails with the unable-to-load message.
            session.Confirm(ApplicaStrings.UnableToLoadWorkspace);
        }

        [Fact]
        public void APgdxDisplayOnTheNetworkIsLoadedFromItsTags_AndAnArmillaDeviceFromItsPlantAfterTheSignIn()
        {
            // A display whose Speed tag reads 1200 and is described as a read-write INT.
            using var display = new PgdxDisplayStandIn(0) { Tags = { ["Speed"] = "1200" }, Metadata = { ["Speed"] = new Dictionary<string, string> { ["type"] = "INT", ["accessMode"] = "RW" } } };
            ConnectionViewModel home = Home();
            // The TXT records carry the OEM, project, version and machine code, and the port comes
            // from the display's address.
            home.SelectedWifiDevice = Host("_pgdx._tcp", new Uri("http://" + display.Address).Port, "OemId=" + WorkspaceSession.Oem, "ProjectGUID=" + WorkspaceSession.Project, "ProjectVersion=1.2", "MachineCode=" + WorkspaceSession.Machine);
            home.SelectedWifiItemChangedCommand.Execute(null);
            Loaded("1200");
            session.CloseMobile();

            using var cloud = new ArmillaCloudStandIn(0);
            File.AppendAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[ARMILLA]\nBaseURL = {cloud.BaseUrl}\n");
            cloud.Users.Add(new ArmillaUser { Tenant = cloud.Tenant, Email = "ann@example.com", Password = "s3cret" });
            var plant = new ArmillaPlant { Id = "P1" };
            // Device D1 in plant P1 has the project, version 1.2, as its main model, and one Speed
            // metric.
            plant.Devices.Add(new ArmillaDevice { Id = "D1", OemId = WorkspaceSession.Oem.ToString(), MachineCode = WorkspaceSession.Machine,
                Models = { new ArmillaModel { Id = WorkspaceSession.Project.ToString(), Code = "1.2", IsMain = true } }, Metrics = { new ArmillaMetric { Id = "Speed" } } });
            cloud.Plants.Add(plant);
            // The metric's value, read when the device loads, is why Loaded expects 1500.
            cloud.Metrics["P1/D1/Speed"] = 1500;
            home = Home();
            try
            {
                home.CmdRemotePage.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => home.IsRemoteLoginSelected, 10000));
                (home.Tenant, home.UserName, home.Password) = (cloud.Tenant, "ann@example.com", "s3cret");
                home.Login.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => home.IsRemoteNextSelected, 10000));
                int steps = 0; // the button's text is raised once a choice is taken
                home.PropertyChanged += (sender, e) => steps += e.PropertyName == nameof(home.ButtonText) ? 1 : 0;
                // Each Connect opens a choice, first the plant and then the device. Each choice
                // raises ButtonText, which is counted here.
                foreach (string item in new[] { "P1", "D1" })
                {
                    int before = steps;
                    home.Connect.Execute(null);
                    session.Choose(item);
                    Assert.True(SpinWait.SpinUntil(() => steps > before, 10000));
                }
                // With both chosen, the button reads Connect, and the next Connect loads the
                // workspace.
                Assert.Equal(Rendarel.Resources.RendarelStrings.Connect, home.ButtonText);
                home.Connect.Execute(null);
                Loaded();
            }
            finally
            {
                // The sign-in keys are removed even when the test fails, so later tests start
                // signed out.
                new[] { "ContentTenant", "ContentUser", "ContentPassword", "ContentToken" }.ForEach(key => IoC.Instance.Resolve<IRegistryService>().Remove(key));
            }
        }

        [Fact]
        public void ATagBroughtToThePhoneOnTheNfcTabLoadsTheWorkspaceOfItsDevice_Once()
        {
            byte[] memory = File.ReadAllBytes(session.UseNfcTag("Operator", "Service"));
            IoC.Instance.Resolve<BaseNFCManager>().SetNfcSource(IoC.Instance.Resolve<SToneNFC>()); // the phone's reader, as MainActivity gives it
            // Array.Resize pads the bytes with zeros, or truncates them, to the tag's user memory
            // size.
            Array.Resize(ref memory, NtagI2CPlusTag.UserMemorySize);
            // The tag is put in the reader's field before the tab opens.
            NfcAdapter.GetDefaultAdapter(Android.App.Application.Context).Discover(new NtagI2CPlusTag(new byte[] { 4, 1, 2, 3, 4, 5, 6 }, memory));
            // Runs on the main thread, where the UI's commands run.
            Device.BeginInvokeOnMainThread(() => Home().CmdNFCPage.Execute(null)); // tapped with the tag already in the field: read at once
            session.Choose("Service");
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.DataLoaded, 20000));
            Assert.Equal(("1.2.3", "1122334455667788", "MC01"), (session.Mobile.Workspace.Info.Version, session.Mobile.DeviceInfo.SerialNumber, session.Mobile.TargetOemInfo.MachineCode));
            Assert.Equal(("Service", "1234", "7"), (session.Mobile.ActiveProfile.Name, session.Mobile.Workspace.GetParameter("Speed").Value, session.Mobile.Workspace.GetParameter("Level").Value));
            var loaded = session.Mobile.Workspace;
            // No second workspace may replace the first within three seconds, which shows that the
            // tag was read only once.
            Assert.False(SpinWait.SpinUntil(() => session.Mobile.Workspace != loaded, 3000)); // loaded once
        }
    }
}
