/*
 * The alarms screen (AlarmListViewModel) as the app opens it, on the mobile workspace of the
 * controller stand-in: its active alarm (Fan_Alarm, code 3) and its log of two entries.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ObvaVex;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xunit;

namespace Rendarel.Tests.Screens
{
    public sealed class AlarmListTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public void Dispose()
        {
            session.CloseMobile();
            session.Dispose();
        }

        private string Report(string kind)
        {
            string file = null;
            SpinWait.SpinUntil(() => (file = Directory.GetFiles(session.Mobile.PersonalPaths.ReportsFolder, $"*_1.2_{kind}_alarms_log_*.csv").SingleOrDefault()) != null, 10000);
            return File.ReadAllText(file);
        }

        [Fact]
        public void ActiveAndLoggedAlarmsAreListed_Reported_ResetAndCleared_AndTheListFollowsTheDevice()
        {
            Assert.True(session.OpenMobile());
            var alarms = IoC.Instance.Resolve<AlarmListViewModel>();
            alarms.Appear();
            Assert.True(SpinWait.SpinUntil(() => alarms.ActiveAlarmItemList.Count == 1 && alarms.HistoryAlarmItemList.Count == 1, 10000));
            Assert.Equal(("Fan_Alarm", "3"), (alarms.ActiveAlarmItemList[0].AlarmName, alarms.ActiveAlarmItemList[0].AlarmCode));
            Assert.Equal("Fan_Alarm", alarms.HistoryAlarmItemList[0].AlarmName);
            Assert.NotNull(alarms.HistoryAlarmItemList[0].DateTimeStart);
            Assert.True(alarms.EnableAlarmReset && alarms.EnableLogReset && alarms.IsHistorySupported);

            alarms.SendReportCommand.Execute(null);
            Assert.Equal("Alarm Name,Description\r\nFan_Alarm,\r\n", Report("active"));
            alarms.ClearResetCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => session.Controller.Memory.Coils[10], 10000));

            alarms.CmdHistoryPage.Execute(null);
            alarms.SendReportCommand.Execute(null);
            Assert.StartsWith("Alarm Name,Description,Time Start,Time Stop\r\nFan_Alarm,,", Report("history"));
            alarms.ClearResetCommand.Execute(null);
            Assert.True(SpinWait.SpinUntil(() => session.Controller.Memory.Coils[11], 10000));

            session.Controller.Memory.Coils[12] = false;
            Assert.True(SpinWait.SpinUntil(() => alarms.ActiveAlarmItemList.Count == 0, 10000));
            alarms.Disappear();
        }
    }
}
