/*
 * The workspace jobs through WorkspaceDesignerViewModel, as the program joins it, on a device
 * connected through the targets manager over the controller stand-in, with its product package
 * from the content stand-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Targeting.Services;
using Xunit;

namespace Rendarel.Tests.Commissioning
{
    public sealed class WorkspaceTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession();

        private WorkspaceDesignerViewModel Designer => session.Workspace;

        public void Dispose() => session.Dispose();

        /// <summary>
        /// Looks the parameter up in the active profile, so it only finds parameters while a
        /// profile is open; after disconnecting, the active profile becomes NoProfile.
        /// </summary>
        private Parameter Get(string name) => Designer.ActiveProfile.GetParameter(name);

        /// <summary>
        /// Removing every target drops the device. The workspace then closes in the background, so
        /// callers wait on IsOpen rather than assuming it has already closed.
        /// </summary>
        private void Disconnect() => IoC.Instance.Resolve<ITargetsManager>().ClearTargets();

        [Fact]
        public void AConnectedDeviceOpensItsWorkspace_AndDisconnectingClosesIt()
        {
            string queued = CommissioningConstants.LogQueueDirectory;
            Assert.True(session.Open());

            Assert.True(Designer.Workspace.IsOpen);
            Assert.Equal("Operator", Designer.ActiveProfile.Name);
            Assert.Equal((WorkspaceSession.Project, WorkspaceSession.Oem), (Designer.ApplicationInfo.Guid, Designer.TargetOemInfo.OemId));
            Assert.Equal("Boiler package", Designer.ProductManifest.PackageMeaningufulName);
            Assert.Equal(new[] { "Clone1", "Factory" }, Designer.Workspace.Configurations.Select(item => item.Name).OrderBy(name => name));
            // The value only appears after a monitoring read. 1500 comes from holding register 100
            // in the controller map, and "Fan speed" comes from the English language pack in file
            // 11.
            SpinWait.SpinUntil(() => Get("Speed").Value != null, 10000);
            Assert.Equal(("1500", "Fan speed"), (Get("Speed").Value, Get("Speed").Description));
            Assert.Contains(Directory.GetFiles(queued, "*.ini"), file => File.ReadAllText(file).Contains(WorkspaceSession.Project.ToString()));

            Disconnect();
            SpinWait.SpinUntil(() => !Designer.Workspace.IsOpen, 10000);
            Assert.False(Designer.FirstMonitoringCompleted || Designer.IsManualAvailable);
            Assert.Same(WorkspaceManagerViewModel.NoProfile, Designer.ActiveProfile);
        }

        [Fact]
        public void TheRightPasswordOpensAProfile_AWrongOneIsAskedAgain_AndCancelGivesUp()
        {
            // Admin is guarded by Pwd, which maps to holding register 10 with the value 1234.
            // Typing 999 therefore fails, the "Wrong password." message appears, and the profile
            // list is offered again.
            session.Connect();
            session.Choose("Admin");
            session.Type("999");
            session.Confirm("Wrong password.");
            session.Choose("Admin");
            session.Type("1234");
            Assert.True(session.Monitored());
            Assert.Equal("Admin", Designer.ActiveProfile.Name);

            Disconnect();
            session.Connect();
            // Cancelling the profile choice leads to "Login canceled.". Monitored() then returns
            // false once the link drops or 20 seconds pass.
            session.Cancel();
            session.Confirm("Login canceled.");
            Assert.False(session.Monitored());
            Assert.True(SpinWait.SpinUntil(() => !Designer.Workspace.IsOpen, 10000));
        }

        [Fact]
        public void AParameterHiddenByItsVisibilityComesBack_AndTagsFilterTheParameters()
        {
            Assert.True(session.Open());
            Assert.Contains(Get("Level"), Designer.VisibleParameters);
            // Level's visibility follows Show, which is coil 5 (set to 1 in the map), so clearing
            // the coil hides Level until it is set again.
            session.Controller.Memory.Coils[5] = false;
            SpinWait.SpinUntil(() => !Designer.VisibleParameters.Contains(Get("Level")), 10000);
            Assert.DoesNotContain(Get("Level"), Designer.VisibleParameters);
            session.Controller.Memory.Coils[5] = true;
            SpinWait.SpinUntil(() => Designer.VisibleParameters.Contains(Get("Level")), 10000);
            Assert.Contains(Get("Level"), Designer.VisibleParameters);

            // The Operator profile tags Level with Tank and tags Speed and Mode with Motor;
            // parameters without a tag fall under "(None)".
            Assert.Equal(new[] { "(None)", "Motor", "Tank" }, Designer.AvailableTags.Select(tag => tag.Name).OrderBy(name => name));
            Designer.AvailableTags.First(tag => tag.Name == "Motor").Enabled = true;
            Assert.Equal(new[] { "Mode", "Speed" }, Designer.VisibleParameters.Select(item => item.Name).OrderBy(name => name));
        }

        [Fact]
        public void AValidValueReachesTheDevice_AndAnInvalidOneIsRefused()
        {
            Assert.True(session.Open());
            // Speed is limited to 0–5000 and maps to holding register 100. 2000 is written and
            // later read back, clearing IsModified.
            Designer.SetParameterValue(Get("Speed"), "2000");
            Assert.Equal(2000, session.Register(100, 2000));
            SpinWait.SpinUntil(() => !Get("Speed").IsModified, 10000);

            // 9000 is above the maximum of 5000. The pause gives any write time to happen, and
            // both the value and the register must still read 2000.
            Designer.SetParameterValue(Get("Speed"), "9000");
            Thread.Sleep(500);
            Assert.Equal("2000", Get("Speed").Value);
            Assert.Equal(2000, session.Controller.Memory.HoldingRegisters[100]);
        }

        [Fact]
        public void MultistateLabelsComeFromTheCsvFilesPerLanguage()
        {
            Assert.True(session.Open());
            // Mode reads 1 from register 102. enums.csv maps states 0 and 1, descr_EN.csv labels 1
            // as "On", and descr.csv gives the DEFAULT label "0ff" for 0.
            SpinWait.SpinUntil(() => Get("Mode").Value != null, 10000);
            Assert.True(Get("Mode").IsMultistate);
            Assert.Equal(("On", "0ff"), (Get("Mode").MultistateValue, Get("Mode").MultistateLabels["DEFAULT"]["0"]));
        }

        [Fact]
        public void AlarmsAreResetAndTheirHistoryWiped()
        {
            Assert.True(session.Open());
            // AlReset is coil 10 and AlWipe is coil 11; both start at 0, so each coil turning true
            // shows that the matching command was written.
            Designer.ResetAlarms();
            SpinWait.SpinUntil(() => session.Controller.Memory.Coils[10], 10000);
            Designer.WipeHistory();
            SpinWait.SpinUntil(() => session.Controller.Memory.Coils[11], 10000);
            Assert.True(session.Controller.Memory.Coils[10] && session.Controller.Memory.Coils[11]);
        }

        [Fact]
        public void UserSettingsAreKept_AndManualsAndTheDynamicUiFound()
        {
            Assert.True(session.Open());
            // The manuals come from the cached Documents folder: Guide.pdf is a PDF manual and the
            // help folder holding index.htm is an HTML manual.
            Assert.Equal(new[] { ("Guide", Manual.ManualType.PDF), ("help", Manual.ManualType.HTML) }, Designer.Manuals.Select(item => (item.Name, item.Type)).OrderBy(item => item.Name));
            Assert.True(Designer.IsManualAvailable && Designer.IsDynamicUIAvailable);

            // The tag filter and the chosen configuration are set, then the workspace is closed
            // and reopened within the same session, so they must survive a close to be found
            // again.
            Designer.AvailableTags.First(tag => tag.Name == "Tank").Enabled = true;
            Designer.ActiveConfiguration = Designer.Workspace.Configurations.First(item => item.Name == "Factory");
            Disconnect();
            Assert.True(session.Open());
            Assert.Equal("Factory", Designer.ActiveConfiguration.Name);
            Assert.Equal(new[] { "Tank" }, Designer.AvailableTags.Where(tag => tag.Enabled).Select(tag => tag.Name));
        }
    }
}
