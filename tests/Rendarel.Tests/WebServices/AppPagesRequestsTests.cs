/*
 * The web screens' requests that the app answers itself (Services/Atvise: navigate to an app page,
 * open a document, set an app setting, edit a parameter, edit a multistate parameter, invoke a
 * command), each as an HTTP request to the app's running local server, with the handlers registered
 * as App registers them, on the mobile workspace of the controller stand-in (WorkspaceSession).
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.DataModels.WorkspacePackageProvider;
using ObvaVex.Commissioning.WebServices;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using Rendarel.DataModels.NFC;
using Rendarel.Services.Atvise;
using Rendarel.Tests.Commissioning;
using Xunit;

namespace Rendarel.Tests.WebServices
{
    /// <summary>
    /// Each test gets a new WorkspaceSession and a local server on a free port. Dispose stops the
    /// server before it closes the mobile workspace and disposes the session.
    /// </summary>
    public sealed class AppPagesRequestsTests : IDisposable
    {
        /// <summary>
        /// A single static client is shared by all tests of the class.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();
        private readonly WorkspaceSession session = new WorkspaceSession(true);
        private readonly LocalServersManager server;

        public AppPagesRequestsTests()
        {
            // Port 0 yields a free loopback port. Its WEBSERVICES section is appended rather than
            // written, so whatever the session already put in the settings file stays.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            File.AppendAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[WEBSERVICES]\nPort = {((IPEndPoint)port.LocalEndpoint).Port}\n");
            port.Stop();
            IoC.Instance.Register<LocalServersManager>(true);
            IoC.Instance.Register<AtviseManager>(true);
            IoC.Instance.Register<BaseNavigateToService, NavigateToService>(false);
            IoC.Instance.Register<BaseOpenDocumentService, OpenDocumentService>(false);
            IoC.Instance.Register<BaseSetAppConfigService, SetAppConfigService>(false);
            IoC.Instance.Register<BaseEditParameterService, EditParameterService>(false);
            IoC.Instance.Register<BaseEditMultistateParameterService, EditMultistateParameterService>(false);
            IoC.Instance.Register<BaseInvokeCommandService, InvokeCommandService>(false);
            // The server is resolved only after all handlers are registered and is started at
            // once, so every test can post to it.
            server = IoC.Instance.Resolve<LocalServersManager>();
            server.StartListen();
        }

        public void Dispose()
        {
            server.StopListen();
            session.CloseMobile();
            session.Dispose();
        }

        private string Call(string service, object fields)
        {
            // The fields are posted as a UTF-8 JSON body, and the call blocks on the result.
            using var response = Client.PostAsync(server.BaseUrl + service, new StringContent(JsonConvert.SerializeObject(fields), Encoding.UTF8, "application/json")).Result;
            string text = response.Content.ReadAsStringAsync().Result;
            // A 200 answer yields the JSON's result string, such as shown. Any other status yields
            // the raw body, so the server's error text appears in the failed assertion.
            return response.StatusCode == HttpStatusCode.OK ? (string)Newtonsoft.Json.Linq.JObject.Parse(text)["result"] : text;
        }

        [Fact]
        public void EachAppPageIsShown_TheParameterListWithItsFilters_AndAnUnknownPageIsNot()
        {
            // The page requests are tested with the mobile workspace open, and the test first
            // checks that it opened.
            Assert.True(session.OpenMobile());
            foreach (string page in new[] { "info", "documents", "configuration", "dateTime", "nfcWrite", "nfcRead", "changesList", "home", "setDevName", "setDevPass", "updateFW", "cloneParams" })
                Assert.Equal(("shown", page), (Call("NavigateTo", new { page }), page));

            // paramsList also carries tags, a search text, parameter names and a title. The test
            // expects only the Motor tag to be left enabled and the search text to be set.
            Assert.Equal("shown", Call("NavigateTo", new { page = "paramsList", tags = "Motor", search = "Sp", paramList = new[] { "Speed" }, title = "Motor" }));
            Assert.Equal(new[] { "Motor" }, session.Mobile.AvailableTags.Where(tag => tag.Enabled).Select(tag => tag.Name));
            Assert.Equal("Sp", session.Mobile.SearchText);
            // An unknown page is answered notShown, not with an error status.
            Assert.Equal("notShown", Call("NavigateTo", new { page = "nowhere" }));
        }

        [Fact]
        public void ADocumentIsOpenedByKeywordInTheLanguageOrTheDefaultOne_OrByItsPath_ButNotOutsideTheDocuments()
        {
            Assert.True(session.OpenMobile());
            var files = new PacketFileInfoResponse();
            // The documents index lists one file twice: under help and intro tagged lang_it, and
            // under help alone tagged lang_default.
            files.FileListInfo.Add(new PacketFileInfo { Keywords = "help,intro", Tags = "lang_it", PacketPath = "/docs/help/index.htm" });
            files.FileListInfo.Add(new PacketFileInfo { Keywords = "help", Tags = "lang_default", PacketPath = "/docs/help/index.htm" });
            File.WriteAllText(Path.Combine(session.Mobile.Paths.DocumentsFolder, ".filesInfo.txt"), JsonConvert.SerializeObject(files));

            // help is expected through the lang_default entry, while intro, listed only under
            // lang_it, is expected not to match.
            Assert.Equal("processed", Call("OpenDocument", new { keyword = "help", navBarTitle = "Help", bookmark = "start" }));
            Assert.Equal("notProcessed", Call("OpenDocument", new { keyword = "intro" }));
            // A path relative to the documents folder opens; one that climbs out with .. is
            // refused.
            Assert.Equal("processed", Call("OpenDocument", new { path = "help/index.htm" }));
            Assert.Equal("notProcessed", Call("OpenDocument", new { path = "../../../../../../settings.user" }));
        }

        [Fact]
        public void TheBackgroundColourIsSet_AnUnknownSettingIsNot()
        {
            // background-color is applied to the mobile workspace's UIBackgroundColor, while an
            // unrecognised key such as font-size gets notProcessed.
            Assert.Equal("processed", Call("SetAppConfig", new { key = "background-color", value = "#336699" }));
            Assert.Equal("#336699", session.Mobile.UIBackgroundColor);
            Assert.Equal("notProcessed", Call("SetAppConfig", new { key = "font-size", value = "12" }));
        }

        [Fact]
        public void AParameterIsFoundForItsEditor_AndAMultistateOneTakesTheChoiceOfTheUser()
        {
            Assert.True(session.OpenMobile());
            // An unknown name answers notFound, while a known read-only parameter is still
            // answered shown.
            Assert.Equal("notFound", Call("EditParameter", new { paramName = "AGENT.OBJECTS.Nope" }));
            Assert.Equal("shown", Call("EditParameter", new { paramName = "AGENT.OBJECTS.Al_1_Code" })); // read-only: no editor

            // index and values list the choices offered. session.Choose answers the dialog, and
            // the test expects the controller value to be 0, the index paired with Off.
            Assert.Equal("shown", Call("EditMultistateParameter", new { paramName = "AGENT.OBJECTS.Mode", index = new[] { "0", "1" }, values = new[] { "Off", "On", " " } }));
            session.Choose("Off");
            Assert.Equal(0, session.Register(102, 0));
        }

        [Fact]
        public void TheAlarmLogIsExportedAsCsvWithItsTranslations_AndAnUnknownCommandIsAnError()
        {
            Assert.True(session.OpenMobile());
            // Alarm descriptions come from web_common/locales/en under the current UI folder, as a
            // map from alarm code to text.
            string locales = Path.Combine(session.Mobile.GetCurrentUIFolderPath(), "web_common", "locales", "en");
            Directory.CreateDirectory(locales);
            File.WriteAllText(Path.Combine(locales, "ns.alarms.descriptions.json"), "{\"3\":\"Low pressure\",\"5\":\"Overheat\"}");

            // The answer is not checked; the CSV file in the reports folder is checked instead.
            Call("InvokeCommand", new { command = "exportAlarmsLog" }); // then handed to the mail sender, the Android layer's
            // Exactly one export is expected to match the pattern per run.
            string csv = File.ReadAllText(Directory.GetFiles(session.Mobile.PersonalPaths.ReportsFolder, "Boiler_1.2_alarms_log_*.csv").Single());
            // Rows end with CRLF. Each translation goes in the Description column, and
            // CodeDescription is left empty.
            Assert.Equal("TimeStamp,Code,CodeDescription,Description", csv.Split("\r\n")[0]);
            Assert.Contains(",3,,Low pressure\r\n", csv);
            Assert.Contains(",5,,Overheat\r\n", csv);
            // An unknown command gets error.
            Assert.Equal("error", Call("InvokeCommand", new { command = "reboot" }));
        }

        [Fact]
        public void TheNfcTagIsReadAndWrittenOnTheWebScreensCommand()
        {
            // UseNfcTag returns the path of the file that plays the tag.
            string tag = session.UseNfcTag();
            Assert.Equal("ok", Call("InvokeCommand", new { command = "nfcRead" })); // the header: the device's workspace opens
            // The test expects the second read to load the tag's values into the workspace, so
            // Level reads 7.
            Assert.Equal("ok", Call("InvokeCommand", new { command = "nfcRead" }));
            var level = session.Mobile.Workspace.GetParameter("Level");
            Assert.Equal("7", level.Value);

            // The value is first changed in the workspace, and nfcWrite then asks for it on the
            // tag.
            Assert.True(session.SetValue(level, "-2"));
            Assert.Equal("ok", Call("InvokeCommand", new { command = "nfcWrite" })); // written at the manager's next look at the tag
            // The tag file is polled for up to 10 s until its two bytes after the header and four
            // more match the expected ones.
            Assert.True(System.Threading.SpinWait.SpinUntil(() => File.ReadAllBytes(tag).Skip(NFCHeader.Size + 4).Take(2).SequenceEqual(new byte[] { 0xFE, 0xFF }), 10000));
        }
    }
}
