/*
 * The set-time, firmware-update and disconnect screens (SetTimeViewModel, UploadFirmwareViewModel,
 * LogoutViewModel) as the app opens them, on the mobile workspace of the controller stand-in
 * connected over Modbus TCP; the person at the stand-in phone answers their dialogs.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using ObvaVex;
using Rendarel.Resources;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class SetTimeUploadFirmwareLogoutTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public SetTimeUploadFirmwareLogoutTests() => Assert.True(session.OpenMobile());

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        [Fact]
        public void TheDeviceClockIsSetFromThePhoneOnTheUsersYes()
        {
            Assert.True(session.Mobile.IsSetTimeAvailable); // the profile holds the clock's three parameters
            DateTime now = DateTime.Now;
            var setTime = Task.Run(IoC.Instance.Resolve<SetTimeViewModel>().SetTime);
            session.Confirm(RendarelStrings.SetTimeRequest);
            Assert.True(setTime.Wait(10000));
            Assert.Equal((now.Year % 100 * 100) + now.Month, session.Register(300, (ushort)((now.Year % 100 * 100) + now.Month)));
            Assert.Equal((now.Day * 100) + now.Hour, session.Register(301, (ushort)((now.Day * 100) + now.Hour)));
            Assert.InRange(session.Controller.Memory.HoldingRegisters[302] / 100, now.Minute, now.Minute + 1);
        }

        [Fact]
        public void AFirmwarePackChosenFromThePackageThatIsNoPackIsRefused()
        {
            Directory.CreateDirectory(session.Mobile.Paths.FirmwareFolder);
            File.WriteAllBytes(Path.Combine(session.Mobile.Paths.FirmwareFolder, "boiler.pack"), new byte[] { 1, 2, 3 });
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.IsConnectionAlive, 10000)); // the update starts only over a live link
            UploadFirmwareViewModel.alreadyUpdating = false; // an update that a load without commissioning info began in an earlier test may still wait for its answer
            var update = Task.Run(IoC.Instance.Resolve<UploadFirmwareViewModel>().FullDownload);
            session.Choose("boiler.pack");
            session.Confirm(RendarelStrings.UpdateFileCorruptedOrNotValid);
            Assert.True(update.Wait(10000));
            Assert.True(session.Mobile.DataLoaded);
        }

        [Fact]
        public void TheDeviceIsDisconnectedOnlyWhenTheUserConfirms()
        {
            var logout = IoC.Instance.Resolve<LogoutViewModel>();
            var kept = Task.Run(logout.Logout);
            session.Cancel(Applica.Resources.ApplicaStrings.DisconnectRequest);
            Assert.True(kept.Wait(10000) && session.Mobile.DataLoaded);

            var closed = new ManualResetEventSlim();
            session.Mobile.Disconnected += (sender, e) => closed.Set();
            var confirmed = Task.Run(logout.Logout);
            session.Confirm(Applica.Resources.ApplicaStrings.DisconnectRequest);
            Assert.True(confirmed.Wait(10000) && closed.Wait(10000));
            Assert.False(session.Mobile.DataLoaded || session.Mobile.Workspace.IsOpen);
        }
    }
}
