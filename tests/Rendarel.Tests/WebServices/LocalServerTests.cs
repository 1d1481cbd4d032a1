/*
 * The web services of the app's local server, as its web screens call them over HTTP: the server
 * and the managers are registered as App registers them, the port comes from the settings file.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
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
using ObvaVex.Targeting.Services;
using Xunit;

namespace Rendarel.Tests.WebServices
{
    [CollectionDefinition("WebServices", DisableParallelization = true)]
    public class WebServicesCollection { }

    [Collection("WebServices")]
    public sealed class LocalServerTests : IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();
        private readonly LocalServersManager server;
        private readonly AtviseManager atvise;

        public LocalServerTests()
        {
            CommissioningConstants.ApplicationDataDir = Directory.CreateTempSubdirectory("app").FullName;
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            File.WriteAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[WEBSERVICES]\nPort = {((IPEndPoint)port.LocalEndpoint).Port}\n");
            port.Stop();

            IoC.Reset();
            IoC.Instance.SetEntryAssembly(typeof(LocalServerTests).Assembly);
            IoC.Instance.Register<IPlatformService, DefaultPlatformService>(true);
            IoC.Instance.Register<ITargetsManager, TargetsManager>(true);
            IoC.Instance.Register<WorkspaceDesignerViewModel>(true);
            IoC.Instance.Register<LocalServersManager>(true);
            IoC.Instance.Register<ConversionService>(true);
            IoC.Instance.Register<AtviseManager>(true);
            IoC.Instance.Register<CommunicationStatusService>(true);
            server = IoC.Instance.Resolve<LocalServersManager>();
            atvise = IoC.Instance.Resolve<AtviseManager>();
            server.StartListen();
        }

        public void Dispose()
        {
            server.StopListen();
            Directory.Delete(CommissioningConstants.ApplicationDataDir, true);
            CommissioningConstants.ApplicationDataDir = null;
        }

        private (HttpStatusCode Status, string Text, string Type) Send(string path, object fields = null)
        {
            var request = new HttpRequestMessage(fields == null ? HttpMethod.Get : HttpMethod.Post, server.BaseUrl + path);
            if (fields != null)
                request.Content = new StringContent(JsonConvert.SerializeObject(fields), Encoding.UTF8, "application/json");
            using var response = Client.Send(request);
            return (response.StatusCode, response.Content.ReadAsStringAsync().Result, response.Content.Headers.ContentType?.MediaType);
        }

        private JObject Call(string path, object fields = null) => JObject.Parse(Send(path, fields).Text);

        [Fact]
        public void ServerInfo_LastCommunicationStatus_AndInformation()
        {
            Assert.Equal(typeof(LocalServerTests).Assembly.GetName().Version.ToString(), (string)Call("GetServerInfo?infoName=ServerVersion")["value"]);
            Assert.Equal(501, (int)Call("GetServerInfo", new { infoName = "Uptime" })["result"]);

            IoC.Instance.Resolve<CommunicationStatusService>().UpdateStatus("Read 12 parameters");
            var status = Call("GetLastCommunicationStatus");
            Assert.Equal(("processed", "Read 12 parameters"), ((string)status["result"], (string)status["status"]));
            Assert.InRange(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() - (long)status["date"], 0, 60000);

            Assert.Equal("processed", (string)Call("information")["result"]);
        }

        [Fact]
        public void OpenDisplay_IsRaised_ItsUrlNamesIt_AndTheStackGrows()
        {
            server.FilesRootPath = Directory.CreateTempSubdirectory("cweb").FullName;
            File.WriteAllText(Path.Combine(server.FilesRootPath, "index.htm"), "<html>screens</html>");
            atvise.Clear();
            atvise.AddDisplayToStack("_ root _");
            OpenDisplayRequest requested = null;
            atvise.OpenDisplayRequested += (s, e) => requested = e;

            Assert.Equal("shown", (string)Call("OpenDisplay", new { displayName = "Alarm list", navBarTitle = "Alarms" })["result"]);
            Assert.Equal(("Alarm list", "Alarms"), (requested.displayName, requested.navBarTitle));
            var url = atvise.GetWebContentUrl(requested.displayName);
            Assert.Equal(server.BaseUrl + "index.htm?display=Alarm%20list", url);
            Assert.Equal((HttpStatusCode.OK, "<html>screens</html>", "text/html"), Send(url.Substring(server.BaseUrl.Length)));
            Assert.Equal(new[] { "_ root _", "Alarm list" }, atvise.DisplaysCodesOnStack);

            Assert.Equal("_ root _", atvise.RemoveAndGetLastStackDisplay());
            Directory.Delete(server.FilesRootPath, true);
        }

        [Fact]
        public void AnUnknownRequestIsAnsweredAsSuch_AndTheServerStopsAndStartsAgain()
        {
            var unknown = Send("Reboot");
            Assert.Equal(HttpStatusCode.NotImplemented, unknown.Status);
            Assert.Equal("Unknown request: Reboot", (string)JObject.Parse(unknown.Text)["description"]);

            server.StopListen();
            Assert.False(server.IsActive);
            Assert.ThrowsAny<HttpRequestException>(() => Send("Information"));
            server.StartListen();
            Assert.True(server.IsActive);
            Assert.Equal("processed", (string)Call("Information")["result"]);
        }
    }
}
