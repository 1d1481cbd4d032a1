/*
 * The side menu (MasterPageViewModel) of the app's master page (the configuration wizard of a package with a web UI
 * among its screens), and the settings screen's unit zone
 * and log export rows (SettingsViewModel, LogSettingsViewModel) as the settings screen opens them,
 * on the mobile workspace of the controller stand-in, whose Level is in degrees Celsius.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Applica.Resources;
using ObvaVex;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Components.Services;
using Rendarel.Resources;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace Rendarel.Tests.Screens
{
    /// <summary>
    /// The "C" argument gives the controller's Level a Celsius unit; Dispose removes every registry
    /// key the tests write and closes the mobile workspace only if data is still loaded, since the
    /// side-menu test disconnects on its own.
    /// </summary>
    public sealed class SideMenuSettingsTests : IDisposable
    {
        private readonly WorkspaceSession session = new WorkspaceSession(true, "C");
        /// <summary>
        /// Resolved once per test, both to read back saved settings and to remove them in Dispose.
        /// </summary>
        private readonly IRegistryService registry = IoC.Instance.Resolve<IRegistryService>();

        public void Dispose()
        {
            // Removing these keys keeps later tests from seeing values written here.
            new[] { "ContentUoM", "LogExportFeature", "LogExportPeriodDayCount", "LogExportDefaultMail", "LogExportDefaultAttachmentFileName" }.ForEach(key => registry.Remove(key));
            if (session.Mobile.DataLoaded)
                session.CloseMobile();
            session.Dispose();
        }

        // Opens the screen of a settings row, the answer to its dialog given by the person at the phone
        private static void Click<T>(T row, Action<T> onClick, Action answer)
        {
            // onClick blocks on a dialog, so it runs on a task while answer replies from this
            // thread; the click must then finish within five seconds.
            var clicked = Task.Run(() => onClick(row));
            answer();
            Assert.True(clicked.Wait(5000));
        }

        /// <summary>
        /// Titles come back in menu order, so comparing them with sequence equality checks order as
        /// well as content.
        /// </summary>
        private static IEnumerable<string> Titles(MasterPageViewModel menu) => menu.MasterPageItems.Select(item => item.Title);

        [Fact]
        public void TheSideMenuOffersTheConnectedDevicesScreens_EachOpensItsOwn_AndConnectOnceDisconnected()
        {
            var menu = (MasterPageViewModel)((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Master.BindingContext;
            // While disconnected the menu has these four items, with Connect first.
            var disconnected = new[] { RendarelStrings.Connect, RendarelStrings.PacketsManager, RendarelStrings.Settings, RendarelStrings.Info };
            Assert.Equal(disconnected, Titles(menu));
            Assert.True(session.OpenMobile());
            // Once connected, Disconnect replaces Connect and Manuals follows it; the other three
            // items keep their order.
            Assert.Equal(new[] { RendarelStrings.Disconnect, RendarelStrings.Manuals }.Concat(disconnected.Skip(1)), Titles(menu));
            // Each menu title maps to the view model type its page must be bound to; items without
            // an entry, such as Disconnect, are skipped.
            var screens = new Dictionary<string, Type> { [RendarelStrings.Manuals] = typeof(ManualsListViewModel), [RendarelStrings.PacketsManager] = typeof(PacketsManagerViewModel),
                [RendarelStrings.Settings] = typeof(SettingsViewModel), [RendarelStrings.Info] = typeof(InfoViewModel) };
            foreach (var item in menu.MasterPageItems.Where(item => screens.ContainsKey(item.Title)))
            {
                // Selecting an item navigates, so the page on top must then be bound to the mapped
                // type.
                menu.SelectedPageItem(item);
                Assert.IsType(screens[item.Title], WorkspaceSession.Shown.BindingContext);
            }
            // The first item is now Disconnect, and selecting it asks for confirmation before
            // disconnecting.
            menu.SelectedPageItem(menu.MasterPageItems.First());
            session.Confirm(ApplicaStrings.DisconnectRequest);
            // Disconnecting finishes asynchronously, so DataLoaded is polled for up to ten
            // seconds.
            Assert.True(SpinWait.SpinUntil(() => !session.Mobile.DataLoaded, 10000));
            Assert.Equal(disconnected, Titles(menu));
            // After the disconnect the first item is Connect again, and it opens the connection
            // screen.
            menu.SelectedPageItem(menu.MasterPageItems.First());
            Assert.IsType<ConnectionViewModel>(WorkspaceSession.Shown.BindingContext);
        }

        [Fact]
        public void TheConfigurationWizardOfAPackageWithAWebUiStartsTheLocalServerThatServesIt()
        {
            // The wizard page is written into the package's mobile UI folder before the workspace
            // opens.
            string pages = WorkspaceSession.Paths(session.Packages).UIMobileFolder;
            Directory.CreateDirectory(pages);
            File.WriteAllText(Path.Combine(pages, "index.htm"), "<html>wizard</html>");
            // Binding to port 0 makes the system choose a free port; the listener is stopped
            // straight away so that the app's server can bind that port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            // The chosen port is appended to the settings file as a WEBSERVICES section before the
            // workspace opens.
            File.AppendAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[WEBSERVICES]\nPort = {((IPEndPoint)port.LocalEndpoint).Port}\n");
            port.Stop();
            Assert.True(session.OpenMobile());
            var menu = (MasterPageViewModel)((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Master.BindingContext;
            menu.SelectedPageItem(menu.MasterPageItems.Single(item => item.Title == RendarelStrings.ConfigurationWizard));
            var wizard = Assert.IsType<DynamicUIViewModel>(WorkspaceSession.Shown.BindingContext);
            using var browser = new HttpClient();
            // Fetching the wizard's URL must return the page written above, which shows that a
            // local server is serving the package's UI folder.
            Assert.Equal("<html>wizard</html>", browser.GetStringAsync(wizard.WebContentUrl).Result);
        }

        [Fact]
        public void TheUnitZoneOfADeviceWithUnitsIsChosen_AndTheLogExportSettingsKept_ButNotAWrongMailAddress()
        {
            Assert.True(session.OpenMobile());
            var settings = IoC.Instance.Resolve<SettingsViewModel>();
            settings.Initialize();
            SettingsViewModel.SettingAdapter zone = settings.DeviceSettings.Single(row => row.Name == RendarelStrings.UoM);
            // The device's unit zone starts as SI.
            Assert.Equal("SI", zone.Value);
            Click(zone, zone.OnClick, () => session.Choose("Imperial"));
            var units = IoC.Instance.Resolve<ConversionService>();
            // After choosing Imperial, the conversion service uses that zone, and the symbol for
            // Level's unit changes from Celsius to F.
            Assert.Equal(("Imperial", "F"), (units.ConversionZone.Id, units.GetSymbol(session.Mobile.Workspace.GetParameter("Level").UoM)));
            // The chosen zone is also stored in the registry under ContentUoM.
            Assert.True(registry.TryGetValue("ContentUoM", out string saved, null) && saved == "Imperial");

            SettingsViewModel.SettingAdapter logs = settings.RendarelSettings.Single(row => row.Name == RendarelStrings.LogFeatureExportSettings);
            // This row only navigates to the log settings page and opens no dialog, so it is
            // clicked directly rather than through Click.
            logs.OnClick(logs);
            var export = Assert.IsType<LogSettingsViewModel>(WorkspaceSession.Shown.BindingContext);
            export.IsLogFeatureEnabled = true;
            // The weekly period is stored as seven days, which the later check reads back.
            Click(export.LogSettings[0], export.LogSettings[0].OnClick, () => session.Choose(ApplicaStrings.LogLengthWeekly));
            // Of the two comma-separated entries, only the valid address is stored; the invalid
            // one triggers the warning checked next.
            Click(export.LogSettings[1], export.LogSettings[1].OnClick, () => session.Type("ann@example.com,nobody"));
            // session.Next finds the dialog whose message reports the invalid mail address.
            Assert.NotNull(session.Next(asking => asking.Message == ApplicaStrings.LogFeatureMailNotValid));
            Click(export.LogSettings[2], export.LogSettings[2].OnClick, () => session.Type("boiler-logs"));
            // The registry must hold all four log export settings after the dialogs have been
            // answered.
            Assert.True(registry.TryGetValue("LogExportFeature", out bool enabled, false) && enabled);
            Assert.True(registry.TryGetValue("LogExportPeriodDayCount", out int days, 0) && days == 7);
            Assert.True(registry.TryGetValue("LogExportDefaultMail", out string mails, null) && mails == "ann@example.com");
            Assert.True(registry.TryGetValue("LogExportDefaultAttachmentFileName", out string file, null) && file == "boiler-logs");
        }
    }
}
