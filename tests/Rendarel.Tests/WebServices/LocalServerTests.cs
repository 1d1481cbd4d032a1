/*
 * The web services of the app's local server, as its web screens call them over HTTP: the server
 * and the managers are registered as App registers them, the port comes from the settings file,
 * and the parameters are those of a workspace loaded from the controller stand-in (WorkspaceDevice).
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex.Services;
using ObvaVex.Targeting.Services;
using Xunit;

namespace Rendarel.Tests.WebServices
{
    /// <summary>
    /// Each test rebuilds the IoC container with default services, a recording dialog service and
    /// the server's managers. It also gets a new data folder, en-US as UI culture and a server on a
    /// free port. Dispose stops the server, disposes the settings file, restores the culture and
    /// deletes the folder.
    /// </summary>
    public sealed class LocalServerTests : IDisposable
    {
        /// <summary>
        /// A single static client is shared by all tests.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();
        private readonly LocalServersManager server;
        private readonly AtviseManager atvise;
        /// <summary>
        /// Written once in the constructor and disposed in Dispose.
        /// </summary>
        private readonly SettingsFile settings;
        private readonly CultureInfo culture = CultureInfo.DefaultThreadCurrentUICulture;

        public LocalServerTests()
        {
            // Each test gets a new data folder; Dispose deletes it and resets this constant to
            // null.
            CommissioningConstants.ApplicationDataDir = Directory.CreateTempSubdirectory("app").FullName;
            // Port 0 yields a free loopback port for the settings file.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            settings = new SettingsFile($"[WEBSERVICES]\nPort = {((IPEndPoint)port.LocalEndpoint).Port}\n");
            port.Stop();
            CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("en-US"); // as App sets the language

            // Reset removes registrations made by other test classes on the static container.
            // SetEntryAssembly makes this test assembly the entry one, which is why ServerVersion
            // is expected to equal its version.
            IoC.Reset();
            IoC.Instance.SetEntryAssembly(typeof(LocalServerTests).Assembly);
            // Only these services exist for the handlers to resolve. No app page service is
            // registered, which the unknown-request test relies on.
            IoC.Instance.Register<IPlatformService, DefaultPlatformService>(true);
            IoC.Instance.Register<ITargetsManager, TargetsManager>(true);
            IoC.Instance.Register<IDispatcherService, DefaultDispatcherService>(true);
            IoC.Instance.Register<ILoadingService, DefaultLoadingService>(true);
            IoC.Instance.Register<LoadingViewModel>(true);
            IoC.Instance.Register<IDialogService, RecordingDialogService>(true);
            IoC.Instance.Register<IGeolocationService, DefaultGeolocationService>(true);
            IoC.Instance.Register<IPosixZoneService, DefaultPosixZoneService>(true);
            IoC.Instance.Register<WorkspaceDesignerViewModel>(true);
            IoC.Instance.Register<LocalServersManager>(true);
            IoC.Instance.Register<ConversionService>(true);
            IoC.Instance.Register<AtviseManager>(true);
            IoC.Instance.Register<CommunicationStatusService>(true);
            server = IoC.Instance.Resolve<LocalServersManager>();
            atvise = IoC.Instance.Resolve<AtviseManager>();
            // Every test begins with a listening server.
            server.StartListen();
        }

        public void Dispose()
        {
            server.StopListen();
            settings.Dispose();
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Directory.Delete(CommissioningConstants.ApplicationDataDir, true);
            CommissioningConstants.ApplicationDataDir = null;
        }

        /// <summary>
        /// A request without fields is a GET and one with fields is a POST with a JSON body. The
        /// result holds the status, the body text and the media type, which is null when the answer
        /// has no Content-Type.
        /// </summary>
        private (HttpStatusCode Status, string Text, string Type) Send(string path, object fields = null)
        {
            var request = new HttpRequestMessage(fields == null ? HttpMethod.Get : HttpMethod.Post, server.BaseUrl + path);
            if (fields != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(fields), Encoding.UTF8, "application/json");
            using var response = Client.Send(request);
            return (response.StatusCode, response.Content.ReadAsStringAsync().Result, response.Content.Headers.ContentType?.MediaType);
        }

        /// <summary>
        /// The body is parsed as JSON whatever the status, so this only suits answers that carry
        /// JSON.
        /// </summary>
        private JObject Call(string path, object fields = null) => JObject.Parse(Send(path, fields).Text);

        [Fact]
        public void ServerInfo_LastCommunicationStatus_AndInformation()
        {
            // The same request is answered whether the name comes in the query or the POST body.
            // An info name it does not serve is answered with 501 in result.
            Assert.Equal(typeof(LocalServerTests).Assembly.GetName().Version.ToString(), (string)Call("GetServerInfo?infoName=ServerVersion")["value"]);
            Assert.Equal(501, (int)Call("GetServerInfo", new { infoName = "Uptime" })["result"]);

            // The last status set is answered with its text and a Unix millisecond date, which may
            // lag the check by up to 60 s.
            IoC.Instance.Resolve<CommunicationStatusService>().UpdateStatus("Read 12 parameters");
            var status = Call("GetLastCommunicationStatus");
            Assert.Equal(("processed", "Read 12 parameters"), ((string)status["result"], (string)status["status"]));
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)status["date"], 0, 60000);

            // The lower-case name is processed here, and so is Information in the next test.
            Assert.Equal("processed", (string)Call("information")["result"]);
        }

        [Fact]
        public void OpenDisplay_IsRaised_ItsUrlNamesIt_AndTheStackGrows()
        {
            // Files are served from a fresh temporary folder, which is deleted at the end.
            server.FilesRootPath = Directory.CreateTempSubdirectory("cweb").FullName;
            File.WriteAllText(Path.Combine(server.FilesRootPath, "index.htm"), "<html>screens</html>");
            // Clearing first leaves exactly the root marker and Alarm list on the stack for the
            // final compare.
            atvise.Clear();
            atvise.AddDisplayToStack("_ root _");
            OpenDisplayRequest requested = null;
            atvise.OpenDisplayRequested += (s, e) => requested = e;

            Assert.Equal("shown", (string)Call("OpenDisplay", new { displayName = "Alarm list", navBarTitle = "Alarms" })["result"]);
            Assert.Equal(("Alarm list", "Alarms"), (requested.displayName, requested.navBarTitle));
            var url = atvise.GetWebContentUrl(requested.displayName);
            // The display name is escaped in the query, with the space as %20.
            Assert.Equal(server.BaseUrl + "index.htm?display=Alarm%20list", url);
            Assert.Equal((HttpStatusCode.OK, "<html>screens</html>", "text/html"), Send(url.Substring(server.BaseUrl.Length)));
            Assert.Equal(new[] { "_ root _", "Alarm list" }, atvise.DisplaysCodesOnStack);

            // Popping removes Alarm list and returns the display now on top.
            Assert.Equal("_ root _", atvise.RemoveAndGetLastStackDisplay());
            Directory.Delete(server.FilesRootPath, true);
        }

        [Fact]
        public void AnUnknownRequestIsAnsweredAsSuch_AndTheServerStopsAndStartsAgain()
        {
            // An unknown name gets 501 and a JSON description naming it.
            var unknown = Send("Reboot");
            Assert.Equal(HttpStatusCode.NotImplemented, unknown.Status);
            Assert.Equal("Unknown request: Reboot", (string)JObject.Parse(unknown.Text)["description"]);
            Assert.Equal(HttpStatusCode.NotImplemented, Send("NavigateTo", new { page = "info" }).Status); // the app registers no page service here

            server.StopListen();
            Assert.False(server.IsActive);
            // Once stopped, the connection fails with HttpRequestException; ThrowsAny also accepts
            // its subclasses.
            Assert.ThrowsAny<HttpRequestException>(() => Send("Information"));
            server.StartListen();
            Assert.True(server.IsActive);
            Assert.Equal("processed", (string)Call("Information")["result"]);
        }

        [Fact]
        public void ParametersAreReadSubscribedAndWrittenByTheirWebAddress_AnUnknownNameIsAnsweredAsUnknown()
        {
            // using disposes the loaded workspace when the test ends.
            using var device = new WorkspaceDevice();
            // Each address comes as a repeated address[] query key, and answers come back in the
            // same order.
            var read = Call("Read?address[]=AGENT.OBJECTS.Setpoint&address[]=AGENT.OBJECTS.Run&address[]=AGENT.OBJECTS.Nope")["result"];
            // A known parameter gives its value as text, Good, error 0 and its description; an
            // unknown name gives Bad and error 301.
            Assert.Equal(("215", "Good", 0, "Room setpoint"), ((string)read[0]["value"], (string)read[0]["status"], (int)read[0]["error"], (string)read[0]["description"]));
            Assert.True((bool)read[1]["value"]);
            Assert.Equal(("Bad", 301), ((string)read[2]["status"], (int)read[2]["error"]));
            Assert.Equal(new[] { 0, 301 }, Call("Subscribedata", new { address = new[] { "AGENT.OBJECTS.Mode", "Nope" } })["result"].Select(r => (int)r["error"]));

            // Each address takes the value at the same index, and an error is answered per
            // address. Writes reach the controller asynchronously, so the test waits up to 10 s,
            // and the final assert checks both.
            Assert.Equal(new[] { 0, 301 }, Call("Write", new { address = new[] { "AGENT.OBJECTS.Setpoint", "AGENT.OBJECTS.Nope" }, value = new object[] { 250, 1 } })["result"].Select(r => (int)r["error"]));
            SpinWait.SpinUntil(() => device.Controller.Memory.HoldingRegisters[100] == 250, 10000);
            Assert.Equal(0, (int)Call("Write", new { address = new[] { "AGENT.OBJECTS.Run" }, value = new object[] { false } })["result"][0]["error"]);
            SpinWait.SpinUntil(() => !device.Controller.Memory.Coils[5], 10000);
            Assert.Equal((250, false), (device.Controller.Memory.HoldingRegisters[100], device.Controller.Memory.Coils[5]));
        }

        [Fact]
        public void EachValueOfOneWriteReachesItsOwnParameter_HoweverSlowlyTheSelectedParameterIsShown()
        {
            using var device = new WorkspaceDevice();
            // Each change of SelectedParameter is held 200 ms in the handler; both values of the
            // single Write are still expected on their own parameters.
            device.Workspace.PropertyChanged += (sender, e) => { if (e.PropertyName == nameof(WorkspaceDesignerViewModel.SelectedParameter)) Thread.Sleep(200); };
            Assert.Equal(new[] { 0, 0 }, Call("Write", new { address = new[] { "AGENT.OBJECTS.Setpoint", "AGENT.OBJECTS.Run" }, value = new object[] { 301, false } })["result"].Select(r => (int)r["error"]));
            SpinWait.SpinUntil(() => device.Controller.Memory.HoldingRegisters[100] == 301 && !device.Controller.Memory.Coils[5], 10000);
            Assert.Equal((301, false), (device.Controller.Memory.HoldingRegisters[100], device.Controller.Memory.Coils[5]));
        }

        [Fact]
        public void ParameterInfo_AndMultistateDescriptions()
        {
            using var device = new WorkspaceDevice();
            // Helper that asks for one piece of information, about Setpoint by default, and
            // returns the value field.
            string Info(string info, string name = "AGENT.OBJECTS.Setpoint") => (string)Call("ParameterInfo", new { paramName = name, paramInfo = info })["value"];
            Assert.Equal(("INT", "215", "200", "0", "500", "C", "Room setpoint"), (Info("dataType"), Info("value"), Info("defValue"), Info("min"), Info("max"), Info("uomSymbol"), Info("descr")));
            var conversion = IoC.Instance.Resolve<ConversionService>();
            // Switching to the second conversion zone is expected to change the unit symbol from C
            // to F.
            conversion.ConversionZone = conversion.AvailableZones[1];
            Assert.Equal("F", Info("uomSymbol"));
            // The short name Mode is expected to resolve. For Nope, isVisible answers False, while
            // min at the next line answers notFoundInfo in result.
            Assert.Equal(("True", "False"), (Info("isReadOnly", "Mode"), Info("isVisible", "Nope")));
            Assert.Equal("notFoundInfo", (string)Call("ParameterInfo", new { paramName = "Nope", paramInfo = "min" })["result"]);

            // The description comes in result, not value.
            Assert.Equal("Cool", (string)Call("GetEnumDescription", new { paramName = "AGENT.OBJECTS.Mode" })["result"]);
        }

        [Fact]
        public void DeviceInfo_AndAlarms()
        {
            using var device = new WorkspaceDevice();
            // The flag is expected true once the workspace is loaded, and Serial, not served,
            // answers 501.
            Assert.True((bool)Call("GetDeviceInfo", new { infoName = "FirstMonitoringCompleted" })["value"]);
            Assert.Equal("M1", (string)Call("GetDeviceInfo?infoName=MachineCode")["value"]);
            Assert.Equal(501, (int)Call("GetDeviceInfo?infoName=Serial")["result"]);

            var alarms = Call("GetAlarms", new { getActive = true, getHistory = true });
            // With no alarms on the device, both lists are expected empty.
            Assert.Equal((0, 0), (alarms["active"].Count(), alarms["history"].Count()));
        }
    }
}
