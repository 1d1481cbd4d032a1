/*
 * Reads a variable from a CpcoWeb controller through a watch that is monitored as the workspace
 * monitors it, then writes it. The first value read is the controller's; the next one is the
 * written text, which the controller still holds after monitoring stops.
 */
using Applica.CpcoWeb;
using CpcoWebController;
using ObvaVex.Targeting;
using Xunit;

namespace Rendarel.Tests.Http
{
    public class CpcoWebTests
    {
        [Fact]
        public void ReadAndWriteAVariableThroughTheWatch()
        {
            using var controller = new CpcoWebStandIn(0) { Variables = { ["Setpoint"] = "21.5" } };
            // Created as MobileWorkspace.LoadWorkspaceCpcoWeb creates them
            var manager = new CpcoWebManager(controller.Address);
            using (var monitored = new MonitoredWatch(manager, new CpcoWebWatch(manager, new ParameterInfo { Name = "Setpoint", DataKind = DataKind.REAL })))
            {
                Assert.Equal("21.5", monitored.Next());
                monitored.Watch.TextValue = "23.5";
                Assert.Equal("23.5", monitored.Next());
            }
            Assert.Equal("23.5", controller.Variables["Setpoint"]);
        }
    }
}
