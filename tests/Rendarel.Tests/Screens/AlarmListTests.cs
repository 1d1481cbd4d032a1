/*
 * The alarms screen (AlarmListViewModel) as the app opens it, on the mobile workspace of the
 * controller stand-in: its active alarm (Fan_Alarm, code 3) and its log of two entries.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Communication;
using Rendarel.Tests.Commissioning;
using ObvaVex.Targeting;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class AlarmListTests : IDisposable
    {
        /// <summary>
        /// Each test gets a fresh session: xUnit creates a new instance of the class for every test
        /// and disposes it afterwards.
        /// </summary>
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        /// <summary>
        /// Waits up to ten seconds for exactly one report file of the given kind in the reports
        /// folder, then returns its text. SingleOrDefault throws if two files match. If none
        /// appears in time, file stays null and ReadAllText fails the test.
        /// </summary>
        private string Report(string kind)
        {
            string file = null;
            // The pattern fixes the version and the kind, so Report("history") matches only names
            // that contain "_1.2_history_alarms_log_".
            SpinWait.SpinUntil(() => (file = Directory.GetFiles(session.Mobile.PersonalPaths.ReportsFolder, $"*_1.2_{kind}_alarms_log_*.csv").SingleOrDefault()) != null, 10000);
            return File.ReadAllText(file);
        }

        [Fact]
        public void ActiveAndLoggedAlarmsAreListed_Reported_ResetAndCleared_AndTheListFollowsTheDevice()
        {
            Assert.True(session.OpenMobile());
            var alarms = IoC.Instance.Resolve<AlarmListViewModel>();
            alarms.Appear();
            // Polled because both lists fill asynchronously after Appear. Exactly one active row
            // and one history row are expected.
            Assert.True(SpinWait.SpinUntil(() => alarms.ActiveAlarmItemList.Count == 1 && alarms.HistoryAlarmItemList.Count == 1, 10000));
            Assert.Equal(("Fan_Alarm", "3"), (alarms.ActiveAlarmItemList[0].AlarmName, alarms.ActiveAlarmItemList[0].AlarmCode));
            Assert.Equal("Fan_Alarm", alarms.HistoryAlarmItemList[0].AlarmName);
            Assert.NotNull(alarms.HistoryAlarmItemList[0].DateTimeStart);
            // Alarm reset, log reset and history must all be enabled, or the commands below would
            // have nothing to act on.
            Assert.True(alarms.EnableAlarmReset && alarms.EnableLogReset && alarms.IsHistorySupported);

            // On the active page, which is the default, the report holds the header and the
            // alarm's name with an empty description.
            alarms.SendReportCommand.Execute(null);
            Assert.Equal("Alarm Name,Description\r\nFan_Alarm,\r\n", Report("active"));
            alarms.ClearResetCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => session.Controller.Memory.Coils[10], 10000));

            // On the history page the same two commands act on the log: the report gains time
            // columns and the reset sets coil 11.
            alarms.CmdHistoryPage.Execute(null);
            alarms.SendReportCommand.Execute(null);
            // StartsWith, because the time columns hold run-dependent times.
            Assert.StartsWith("Alarm Name,Description,Time Start,Time Stop\r\nFan_Alarm,,", Report("history"));
            alarms.ClearResetCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => session.Controller.Memory.Coils[11], 10000));

            // Clearing coil 12 on the controller removes the active alarm, and the screen's own
            // monitoring empties the list.
            session.Controller.Memory.Coils[12] = false;
            Assert.True(SpinWait.SpinUntil(() => alarms.ActiveAlarmItemList.Count == 0, 10000));
            alarms.Disappear();
        }

        [Fact]
        public void AProfileWithoutTheStatusAndTimeOfALogSlot_StillListsTheActiveAndLoggedAlarms()
        {
            // Only these parameters make up the profile; the second log slot's missing status and
            // time must not stop the lists from filling.
            string[] names = { "Speed", "Al_1_Code", "Al_1_Time", "Al_1_Status", "Al_2_Code", "Fan_Alarm", "Fan_Code" }; // no Al_2_Status nor Al_2_Time
            // The profile is written under the name Viewer, for version 1.2 of the project, before
            // the connection, so it can be chosen below.
            SecuredData<ProfileData>.Save(new ProfileData("Viewer") { Info = new ApplicationInfo { Guid = WorkspaceSession.Project, Version = "1.2" }, Parameters = names.Select(name => new ParameterData { Name = name }).ToArray() },
                Path.Combine(WorkspaceSession.Paths(session.Packages).ProfilesFolder, "Viewer.stprofile"), true);
            session.ConnectMobile(new CommChannelTcp("127.0.0.1", session.Controller.TcpPort), Guid.NewGuid().ToString(), "1");
            session.Choose("Viewer");
            // Waits for the first monitoring pass and a value in Al_1_Status, so the alarm data
            // has been read before the checks.
            Assert.True(SpinWait.SpinUntil(() => session.Mobile.FirstMonitoringCompleted && session.Mobile.ActiveProfile.GetParameter("Al_1_Status").Value != null, 20000));

            // The workspace itself reports the single active alarm with code "3", even with the
            // partial profile.
            Assert.Equal(new[] { "3" }, session.Mobile.GetActiveAlarms().Select(alarm => alarm.Code.Value));
            var alarms = IoC.Instance.Resolve<AlarmListViewModel>();
            alarms.Appear();
            Assert.True(SpinWait.SpinUntil(() => alarms.ActiveAlarmItemList.Count == 1 && alarms.HistoryAlarmItemList.Count == 1, 10000));
            Assert.Equal("Fan_Alarm", alarms.HistoryAlarmItemList[0].AlarmName);
            alarms.Disappear();
        }
    }
}
