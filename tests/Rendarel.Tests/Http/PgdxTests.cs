/*
 * Logs in to a PGDX display and monitors a tag through a watch whose manager activates the app
 * group when monitoring starts, and deactivates it and logs out when it stops. Also checks that a
 * decimal value reaches the display with a point whatever the current culture.
 */
using System.Globalization;
using System.Net;
using System.Threading.Tasks;
using ObvaVex.Targeting;
using PgdxDisplay;
using Rendarel.Pgdx;
using Xunit;

namespace Rendarel.Tests.Http
{
    public class PgdxTests
    {
        [Fact]
        public async Task LogInMonitorATagThroughTheWatchAndLogOut()
        {
            using var display = new PgdxDisplayStandIn(0) { Users = { ["admin"] = "1234" }, Tags = { ["Setpoint"] = "21.5" } };
            var ip = display.Address;
            // A wrong password is refused; the right one yields the token that every later call
            // uses.
            Assert.Equal(HttpStatusCode.Unauthorized, (await PgdxApi.GetToken(ip, "admin", "4321")).StatusCode);
            var token = await (await PgdxApi.GetToken(ip, "admin", "1234")).Content.ReadAsStringAsync();

            // Joined as MobileWorkspace.LoadWorkspacePgdx joins them
            var manager = new PgdxManager(token, ip)
            {
                OnStartMonitoring = () => _ = PgdxApi.ActivateGroup(ip, token, "AppGrp").Result,
                OnStopMonitoring = () =>
                {
                    _ = PgdxApi.DeactivateGroup(ip, token, "AppGrp").Result;
                    _ = PgdxApi.Logout(ip).Result;
                }
            };
            // Disposing stops the monitoring, which runs the stop hook before the checks below.
            using (var monitored = new MonitoredWatch(manager, new PgdxWatch(manager, new ParameterInfo { Name = "Setpoint", DataKind = DataKind.REAL })))
            {
                Assert.Equal("21.5", monitored.Next());
                monitored.Watch.TextValue = "23.5";
                Assert.Equal("23.5", monitored.Next());
            }
            Assert.Equal("23.5", display.Tags["Setpoint"]);
            // After the logout, the token no longer activates a group.
            Assert.Equal(HttpStatusCode.Unauthorized, (await PgdxApi.ActivateGroup(ip, token)).StatusCode);
        }

        [Fact]
        public async Task ADecimalValueIsWrittenWithAPointInACommaCulture()
        {
            using var display = new PgdxDisplayStandIn(0) { Users = { ["admin"] = "1234" }, Tags = { ["Setpoint"] = "21.5" } };
            var token = await (await PgdxApi.GetToken(display.Address, "admin", "1234")).Content.ReadAsStringAsync();
            var culture = CultureInfo.CurrentCulture;
            // Italian culture writes decimals with a comma, yet the value must still reach the
            // display as 23.5.
            CultureInfo.CurrentCulture = new CultureInfo("it-IT");
            try
            {
                await PgdxApi.SetParameterValue(display.Address, token, "Setpoint", 23.5);
            }
            finally
            {
                // The culture is restored in finally, so other tests keep the culture they started
                // with.
                CultureInfo.CurrentCulture = culture;
            }
            Assert.Equal("23.5", display.Tags["Setpoint"]);
        }
    }
}
