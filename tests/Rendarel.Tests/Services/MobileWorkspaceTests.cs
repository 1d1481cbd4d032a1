/*
 * The jobs of the app's workspace, MobileWorkspace, resolved as App.InitIoC registers it, on the
 * controller stand-in (Modbus over TCP), the Pgdx, Armilla and cpCO web stand-ins, with the product
 * package from the content stand-in.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Applica.Resources;
using ArmillaCloud;
using CpcoWebController;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Modbus.Device;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using PgdxDisplay;
using Rendarel.Pgdx;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using Rendarel.Tests.Commissioning;
using Rendarel.Utils;
using Xunit;

namespace Rendarel.Tests.Services
{
    /// <summary>
    /// Each test starts from a new session; Dispose closes the mobile workspace and then the
    /// session, whichever way the test loaded the device.
    /// </summary>
    public sealed class MobileWorkspaceTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        private MobileWorkspace Mobile => session.Mobile;

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        private void Open() => Assert.True(session.OpenMobile());

        /// <summary>
        /// A single INT parameter, passed as the variable list to the Pgdx and Armilla loads.
        /// </summary>
        private static readonly ParameterInfo[] Speed = { new ParameterInfo { Name = "Speed", DataKind = DataKind.INT } };

        /// <summary>
        /// Values arrive from monitoring, so Value polls up to ten seconds for the active profile's
        /// parameter to have one; it returns null if the parameter is missing or no value arrives.
        /// </summary>
        private string Value(string name)
        {
            SpinWait.SpinUntil(() => Mobile.ActiveProfile.GetParameter(name)?.Value != null, 10000);
            return Mobile.ActiveProfile.GetParameter(name)?.Value;
        }

        [Fact]
        public void AModbusDeviceOverTcpIsAskedItsNode_LoadedWithItsProfile_Monitored_AndItsAlarmsAndLogsRead()
        {
            string name = Guid.NewGuid().ToString();
            // The device is reached over TCP on the controller's TCP port; a fresh GUID as the
            // name gives this run its own product key for the node saved below.
            Assert.NotNull(session.ConnectMobile(new CommChannelTcp("127.0.0.1", session.Controller.TcpPort), name, "1"));
            session.Choose("Operator");
            // FirstMonitoringCompleted marks the end of the first pass that reads the device's
            // values; up to 20 seconds are allowed.
            Assert.True(SpinWait.SpinUntil(() => Mobile.FirstMonitoringCompleted, 20000));

            Assert.True(Mobile.DataLoaded);
            Assert.Equal("Operator", Mobile.ActiveProfile.Name);
            Assert.Equal("1500", Value("Speed"));
            // The loaded profile allows setting the device clock but not changing units.
            Assert.True(Mobile.CanSetTime(Mobile.ActiveProfile) && !Mobile.CanChangeUoM(Mobile.ActiveProfile));
            // The node given on connect is saved in the registry under the product key built from
            // the connection name.
            IoC.Instance.Resolve<IRegistryService>().TryGetValue(RegistryKeys.GetProductKey("ModbusNode", name), out string node);
            Assert.Equal("1", node);
            // The result is ignored: waiting for the alarm status parameter to get a value means
            // the alarms have been read before they are checked.
            Value("Al_2_Status");
            Assert.Equal(new[] { "3" }, Mobile.GetActiveAlarms().Select(alarm => alarm.Code.Value));
            Assert.Equal(2, Mobile.GetAlarmsHistory().Count());
            // Periodic logs for the device's serial number are now in the log cache.
            Assert.True(IoC.Instance.Resolve<ILogsDbService>().HasLogsForDevice("0000000000ABCDEF"));
            // At least one queued log file records the session's project GUID.
            Assert.Contains(Directory.GetFiles(CommissioningConstants.LogQueueDirectory, "*.ini"), file => File.ReadAllText(file).Contains(WorkspaceSession.Project.ToString()));
        }

        [Fact]
        public void WhileIdleTheKeepAlivePingsTheDevice_AndALostDeviceClosesTheWorkspace()
        {
            Open();
            // The function code of each request written is collected; the list is locked because
            // the test thread reads it while requests are being written.
            var requests = new List<byte>();
            ((ModbusDevice)Mobile.LegacyManager.ModbusMaster).Transport.WriteExecuted += (sender, e) => { lock (requests) requests.Add(e.Message.FunctionCode); };
            // With monitoring stopped, the idle link must still send a request with function code
            // 0x11 within eight seconds.
            Mobile.LegacyManager.ModbusManager.StopMonitoring();
            Assert.True(SpinWait.SpinUntil(() => { lock (requests) return requests.Contains(0x11); }, 8000));

            var closed = new ManualResetEventSlim();
            Mobile.Disconnected += (sender, e) => closed.Set();
            // Monitoring is restarted so that losing the controller is noticed.
            Mobile.LegacyManager.ModbusManager.StartMonitoring();
            // Disposing the controller cuts the link; the app reports the loss and closes the
            // workspace once the message is confirmed.
            session.Controller.Dispose();
            session.Confirm(ApplicaStrings.ConnectionLost);
            Assert.True(closed.Wait(5000));
            // After the disconnect, no data is loaded and the workspace is closed.
            Assert.False(Mobile.DataLoaded || Mobile.Workspace.IsOpen);
        }

        [Fact]
        public void ADeviceIsLoadedFromItsPgdxDisplay_ItsParametersReadThroughIt()
        {
            // The display is set up with one user account and serves Speed as a tag.
            using var display = new PgdxDisplayStandIn(0) { Users = { ["admin"] = "1234" }, Tags = { ["Speed"] = "1500" } };
            // The token is the body of the display's token response, read as a string.
            string token = PgdxApi.GetToken(display.Address, "admin", "1234").Result.Content.ReadAsStringAsync().Result;
            // The load goes through the display's address with that token; the Speed parameter
            // list describes the variables.
            Mobile.LoadWorkspacePgdx(WorkspaceSession.Oem.ToString(), WorkspaceSession.Project.ToString(), "1.2", WorkspaceSession.Machine, Speed, new LanguageData[0], token, display.Address);
            session.Choose("Operator");
            Assert.Equal("1500", Value("Speed"));
            Assert.True(SpinWait.SpinUntil(() => Mobile.FirstMonitoringCompleted, 10000));
        }

        [Fact]
        public void ADeviceIsLoadedFromArmilla_AfterASignInThatKeepsTheToken()
        {
            using var cloud = new ArmillaCloudStandIn(0);
            // The cloud's base URL is appended to the settings file as an ARMILLA section before
            // any sign-in.
            File.AppendAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[ARMILLA]\nBaseURL = {cloud.BaseUrl}\n");
            cloud.Users.Add(new ArmillaUser { Tenant = cloud.Tenant, Email = "ann@example.com", Password = "s3cret", Name = "Ann" });
            // The metric key is made of the project, device and variable names; P1 and D1 are
            // passed to the load below.
            cloud.Metrics["P1/D1/Speed"] = 1500;
            var settings = IoC.Instance.Resolve<IRegistryService>();
            // A wrong password returns null instead of a token.
            Assert.Null(MobileWorkspace.ArmillaLogin(settings, cloud.Tenant, "ann@example.com", "wrong"));
            string token = MobileWorkspace.ArmillaLogin(settings, cloud.Tenant, "ann@example.com", "s3cret");
            try
            {
                Assert.True(MobileWorkspace.GetJwtExpirationDate(token) > DateTime.UtcNow);
                // Signing in stores the token and tenant, and the workspace reads both back.
                Assert.Equal((token, cloud.Tenant), (Mobile.GetToken(), Mobile.GetTenant()));
                Mobile.LoadWorkspaceArmilla(WorkspaceSession.Oem.ToString(), WorkspaceSession.Project.ToString(), "1.2", WorkspaceSession.Machine, Speed, new LanguageData[0],
                    token, cloud.Tenant, "ann@example.com", "s3cret", "P1", "D1");
                session.Choose("Operator");
                Assert.Equal("1500", Value("Speed"));
            }
            finally
            {
                // The stored credential keys are removed even if an assert fails.
                new[] { "ContentTenant", "ContentUser", "ContentPassword", "ContentToken" }.ForEach(key => settings.Remove(key));
            }
        }

        [Fact]
        public void ACpcoControllerIsLoadedFromItsWebServer_ItsParametersNamedByTheModelOfItsPackage()
        {
            using var controller = new CpcoWebStandIn(0) { Variables = { ["Speed"] = "21.5" } };
            Guid project = Guid.NewGuid();
            // A package for a new project, holding only minimal commissioning info, is added for
            // the controller to load.
            WorkspacePathsProvider package = session.AddPackage(WorkspaceSession.Oem, project, "2.1", WorkspaceSession.Machine, new CommissioningInfo { Info = new ApplicationInfo { Guid = project } }, "Operator");
            // model.xml in the memory layout folder describes two variables, Speed and Hours, with
            // their descriptions.
            File.WriteAllText(Path.Combine(package.MemoryLayoutFolder, "model.xml"), "<i:isai xmlns:i='http://www.pribero.com/pco_os/isai/ixml' swName='Chiller' swVers='2.1'>"
                + "<isai_main><var id='1' name='Speed' type='5' uom='0' w='1'/><var id='2' name='Hours' type='7' uom='0' w='0'/></isai_main>"
                + "<isai_ext extNr='2'><e varId='1' n='Speed' d='Fan speed'/><e varId='2' n='Hours' d='Working hours'/></isai_ext></i:isai>");
            // Only Speed is requested, so the workspace ends up holding Speed alone even though
            // the model also describes Hours.
            Mobile.LoadWorkspaceCpcoWeb(WorkspaceSession.Oem.ToString(), project.ToString(), "2.1", WorkspaceSession.Machine, new[] { "Speed" }, controller.Address, new string[0]);
            Assert.Equal("21.5", Value("Speed"));
            Assert.Equal(new[] { "Speed" }, Mobile.Workspace.Parameters.Select(parameter => parameter.Name));
        }

        [Fact]
        public void ACpcoControllerLoadedFromItsWebServer_KeepsTheOvIdentityOfItsService()
        {
            using var controller = new CpcoWebStandIn(0) { Variables = { ["Speed"] = "21.5" } };
            Guid project = Guid.NewGuid(), ovOem = Guid.NewGuid();
            WorkspacePathsProvider package = session.AddPackage(WorkspaceSession.Oem, project, "2.1", WorkspaceSession.Machine, new CommissioningInfo { Info = new ApplicationInfo { Guid = project } }, "Operator");
            File.WriteAllText(Path.Combine(package.MemoryLayoutFolder, "model.xml"), "<i:isai xmlns:i='http://www.pribero.com/pco_os/isai/ixml' swName='Chiller' swVers='2.1'><isai_main><var id='1' name='Speed' type='5' uom='0' w='1'/></isai_main>"
                + "<isai_ext extNr='2'><e varId='1' n='Speed' d='Fan speed'/></isai_ext></i:isai>");
            // The last argument carries key=value pairs; the OV machine code and OEM id given
            // there must appear on TargetOemInfo.
            Mobile.LoadWorkspaceCpcoWeb(WorkspaceSession.Oem.ToString(), project.ToString(), "2.1", WorkspaceSession.Machine, new[] { "Speed" }, controller.Address, new[] { "OV_MachineCode=OV7", $"OV_OemId={ovOem}" });
            Assert.Equal("21.5", Value("Speed"));
            Assert.Equal(("OV7", ovOem), (Mobile.TargetOemInfo.OV_MachineCode, Mobile.TargetOemInfo.OV_OemID));
        }

        [Fact]
        public void CachedPeriodicLogsAreExportedToExcelWhenTheUserAgrees_AndTheExportsPurged()
        {
            var settings = IoC.Instance.Resolve<IRegistryService>();
            // The feature is switched on before the workspace opens, so opening asks whether to
            // send an export.
            settings.TrySetValue("LogExportFeature", true);
            try
            {
                Open();
                session.Confirm(ApplicaStrings.LogFeatureAskToSendExport);
                // Once the user agrees, exactly one Excel file whose name contains Hourly appears
                // in the databases folder.
                Assert.True(SpinWait.SpinUntil(() => Directory.GetFiles(CommissioningConstants.DatabasesDir, "*Hourly*.xlsx").Length == 1, 10000));
                // Clearing the cached logs must leave no Excel files in that folder.
                Mobile.ClearOldCachedLogs();
                Assert.True(SpinWait.SpinUntil(() => Directory.GetFiles(CommissioningConstants.DatabasesDir, "*.xlsx").Length == 0, 10000));
            }
            finally
            {
                // The feature is switched off again even if an assert fails.
                settings.TrySetValue("LogExportFeature", false);
            }
        }

        [Fact]
        public void ATargetsSystemErrorsAreKeptForUpload_AndAContentUpdateFound()
        {
            // The system errors file is written before the session opens, so that opening can pick
            // it up.
            File.WriteAllText(CommissioningConstants.DeviceSystemErrorFilePath, "<errors/>");
            string kept = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "DeviceSystemErrors");
            // Files already in the folder are excluded, so only files added by this open count.
            string[] before = Directory.Exists(kept) ? Directory.GetFiles(kept) : new string[0];
            Assert.True(session.Open());
            Assert.NotEmpty(Directory.GetFiles(kept, "*.xml").Except(before)); // the upload jobs send and remove them (PhoneJobsTests)

            // No update is found at first; writing revision "2" to the manifest makes one appear,
            // and the next check reports nothing again.
            Assert.False(RendareltionUtils.CheckForCloudUpdates());
            File.WriteAllText(WorkspaceSession.Paths(session.Packages).ManifestFilePath, "{\"PackageRevision\":\"2\"}");
            Assert.True(RendareltionUtils.CheckForCloudUpdates());
            Assert.False(RendareltionUtils.CheckForCloudUpdates());
        }
    }
}
