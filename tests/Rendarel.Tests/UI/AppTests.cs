/*
 * The Forms app as the phone starts it (SplashScreen, then MainActivity: App.InitIoC, the services of the
 * Android layer, then App through IoC), with its settings and folders in a temporary folder: start, language, sleep and
 * resume, navigation, crash log, the dispatcher, and each page opened bound to its view model.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using Acr.Settings;
using Android.App;
using ObvaVex;
using Applica.Http;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.WebServices;
using ObvaVex.Components.Services;
using Plugin.CurrentActivity;
using Rendarel.Tests.Droid;
using Rendarel.NFC;
using Rendarel.Resources;
using Rendarel.Services;
using Rendarel.UI;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Mobile.Services;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.ViewModels.DataModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml.Diagnostics;
using Xunit;

namespace Rendarel.Tests.UI
{
    /// <summary>
    /// Each test gets its own temporary folder and settings file. Every process-wide value a test
    /// changes is saved when the instance is built and put back in Dispose: the settings backend,
    /// the UI culture, the Java default locale, the data folder and the cached language list. This
    /// keeps one test's language, EULA state or data from leaking into the next.
    /// </summary>
    public sealed class AppTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test starts with an empty folder of
        /// its own.
        /// </summary>
        private readonly string folder = Directory.CreateTempSubdirectory("app").FullName;
        /// <summary>
        /// These are read before the constructor replaces anything, so they are the values the
        /// process had before this test; Dispose writes them back.
        /// </summary>
        private readonly ISettings settings = CrossSettings.Current;
        private readonly CultureInfo culture = CultureInfo.DefaultThreadCurrentUICulture;
        private readonly Java.Util.Locale locale = Java.Util.Locale.Default;

        public AppTests()
        {
            // Settings go to a JSON file in the test folder. Values such as the accepted EULA
            // version or the chosen language therefore last across the several Start calls of one
            // test but never reach another test.
            CrossSettings.Current = new FileSettings(Path.Combine(folder, "Acr.Settings.json"));
            // Dispose resets this to null before the folder itself is removed.
            CommissioningConstants.ApplicationDataDir = folder;
        }

        public void Dispose()
        {
            // Globals are restored first and the phone is stopped before the language cache is
            // cleared; the folder is deleted last and recursively, once the data folder constant
            // no longer points at it.
            CrossSettings.Current = settings;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Java.Util.Locale.Default = locale;
            Phone.Stop();
            NewProcess();
            MobileWorkspace.LandingViewModelFactory = null; // set by App: a closed workspace shows the connect page
            CommissioningConstants.ApplicationDataDir = null;
            Directory.Delete(folder, true);
        }

        // As the phone starts it: SplashScreen, then MainActivity, which registers the services and loads the app
        private App Start(bool eulaAccepted = true)
        {
            // Storing EulaVersion 1 lets the app skip the disclaimer. With false nothing is
            // written, so a version stored earlier in the same test's settings file still counts,
            // as the first test's last line relies on.
            if (eulaAccepted)
                new MobileSettingsService().TrySetValue("EulaVersion", 1);
            Phone.Start(folder);
            // The App instance built during start is read back from Application.Current.
            return (App)Xamarin.Forms.Application.Current;
        }

        // A new process builds the list of the app's languages again, from the phone's language
        private static void NewProcess() =>
            typeof(LanguageService).GetField("managedLanguages", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        // The app's local web server listens on a port that nothing else holds
        private static void UseFreeWebPort()
        {
            // Port 0 lets the operating system pick a free loopback port; the listener is stopped
            // once its number is read so the app's server can bind it.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            // WriteAllText replaces any earlier content with a single WEBSERVICES section holding
            // the port.
            File.WriteAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[WEBSERVICES]\nPort = {((IPEndPoint)port.LocalEndpoint).Port}\n");
            port.Stop();
        }

        /// <summary>
        /// Returns the top of the detail NavigationPage's stack; the casts throw
        /// InvalidCastException while the main page is still the disclaimer.
        /// </summary>
        private static Page Detail(App app) => ((NavigationPage)((MainMasterDetailPage)app.MainPage).Detail).CurrentPage;

        [Fact]
        public void TheEulaComesFirst_OnceAcceptedTheConnectPage()
        {
            App app = Start(false);
            var eula = (DisclaimerViewModel)Assert.IsType<DisclaimerView>(app.MainPage).BindingContext;
            // The accept command stays disabled until IsAccepted is set.
            Assert.False(eula.Accept.CanExecute(null));
            eula.IsAccepted = true;
            eula.Accept.Execute(null);
            var home = Assert.IsType<MainMasterDetailPage>(app.MainPage);
            Assert.IsType<ConnectionView>(((NavigationPage)home.Detail).CurrentPage);
            // A second start without writing the version opens straight on the master-detail page,
            // because the acceptance was stored in the settings file.
            Assert.IsType<MainMasterDetailPage>(Start(false).MainPage);
        }

        [Fact]
        public void TheLanguageChosenInTheSettingsIsTheAppsAtTheNextStart()
        {
            // An Italian device locale plus a rebuilt language list makes the app's culture at
            // start come from the phone.
            Java.Util.Locale.Default = new Java.Util.Locale("it", "IT");
            NewProcess();
            App app = Start();
            Assert.Equal("it-IT", CultureInfo.DefaultThreadCurrentUICulture.Name);

            var menu = ((MasterPageView)((MainMasterDetailPage)app.MainPage).Master).MasterPageItems;
            // Setting SelectedItem on the master menu navigates the detail page, as a tap on
            // Settings would.
            menu.SelectedItem = menu.ItemsSource.Cast<MasterPageItem>().Single(item => item.Title == RendarelStrings.Settings);
            var settings = Assert.IsType<SettingsView>(Detail(app));
            // The setting rows are the first ListView placed directly in the grid named
            // containerGrid.
            var rows = settings.FindByName<Grid>("containerGrid").Children.OfType<ListView>().First();
            rows.SelectedItem = rows.ItemsSource.Cast<SettingsViewModel.SettingAdapter>().Single(row => row.Name == RendarelStrings.Language);
            AlertDialog languages = null;
            // Selecting the Language row opens a native AlertDialog; the loop keeps looking for up
            // to 10 s until a dialog with items is found.
            SpinWait.SpinUntil(() => (languages = DeviceUser.WaitForDialog(100) as AlertDialog)?.Items?.Count > 0, 10000);
            // The item is chosen by its index, the first whose text starts with English.
            DeviceUser.Choose(languages, languages.Items.ToList().FindIndex(item => item.StartsWith("English")));
            // The choice is stored asynchronously, so the test waits up to 10 s for
            // RendareltionLanguage to read en-US.
            Assert.True(SpinWait.SpinUntil(() => new MobileSettingsService().TryGetValue("RendareltionLanguage", out string chosen, null) && chosen == "en-US", 10000));

            // After a simulated new process the stored setting wins over the Italian device
            // locale.
            NewProcess();
            Start();
            Assert.Equal("en-US", CultureInfo.DefaultThreadCurrentUICulture.Name);
        }

        [Fact]
        public void SleepStopsTheLocalWebServer_ResumeStartsItAgain()
        {
            UseFreeWebPort();
            App app = Start();
            // The start hook runs before any sleep or resume, in the order the platform sends
            // them.
            app.SendStart();
            var server = IoC.Instance.Resolve<LocalServersManager>();
            server.StartListen(); // as a web screen does

            app.SendSleep();
            // Sleep must stop both the listening server and BaseHttpManager's monitoring.
            Assert.False(server.IsActive || BaseHttpManager.MonitoringEnabled);
            app.SendResume();
            Assert.True(server.IsActive && BaseHttpManager.MonitoringEnabled);
            // The test expects resume to restart the server only if it was listening when the app
            // slept: stopped before sleeping, it stays stopped.
            server.StopListen();
            app.SendSleep();
            app.SendResume();
            Assert.False(server.IsActive);
        }

        [Fact]
        public void AViewModelsViewAppearsInTheMasterDetailPage_DisappearOrBackRemovesIt()
        {
            App app = Start();
            var home = (MainMasterDetailPage)app.MainPage;
            var settings = IoC.Instance.Resolve<SettingsViewModel>();
            // With ShowInChildPage off, the test expects the settings view to become the detail's
            // current page.
            settings.ShowInChildPage = false;
            settings.Appear();
            Assert.Same(settings, Assert.IsType<SettingsView>(Detail(app)).BindingContext);

            var credits = IoC.Instance.Resolve<CreditsViewModel>();
            credits.Appear();
            Assert.Same(credits, Assert.IsType<CreditsView>(Detail(app)).BindingContext);
            // Credits opened while settings is on screen takes settings as its Parent, and its
            // Disappear brings the settings view back.
            Assert.Same(settings, credits.Parent);
            credits.Disappear();
            Assert.IsType<SettingsView>(Detail(app));

            IoC.Instance.Resolve<InfoViewModel>().Appear();
            Assert.IsType<InfoView>(Detail(app));
            // The back button on the master-detail page pops Info and shows settings again.
            home.SendBackButtonPressed();
            Assert.IsType<SettingsView>(Detail(app));
        }

        [Fact]
        public void ACrashIsWrittenWithTheDeviceInformationWhereTheUploaderReadsIt()
        {
            // A fresh GUID as the device id makes both the crash file name and the message unique
            // to this run, so Single finds only this test's log.
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), device = Guid.NewGuid().ToString();
            Directory.CreateDirectory(Path.Combine(documents, "LogInfos"));
            File.WriteAllLines(Path.Combine(documents, "LogInfos", "logInfos.nfo"), new[] { "DeviceGuid:" + device, "ControllaVersion:2.1" }); // as MainActivity writes it
            // Without the app's handler registered, raising the event would write no log.
            App.RegisterBaseUnhandledExceptionManager();

            // The AppDomain unhandled-exception event is raised directly, so the test process does
            // not crash.
            ExceptionHandling.RaiseAppDomainUnhandledExceptionEvent(new InvalidOperationException("crash of " + device));
            // The log is expected in CrashLogsQueue beside LogInfos, with a name ending in an
            // underscore, the device GUID and .txt. It is deleted before the asserts so a failing
            // assert leaves nothing behind in Documents.
            string log = Directory.GetFiles(Path.Combine(documents, "CrashLogsQueue"), $"*_{device}.txt").Single();
            string text = File.ReadAllText(log);
            File.Delete(log);
            // The device information line read from logInfos.nfo is expected in the log along with
            // the exception message.
            Assert.Contains("ControllaVersion:2.1", text);
            Assert.Contains("crash of " + device, text);
        }

        [Fact]
        public void TheDispatcherRunsAnActionOnTheUiThread_AtOnceWhenCalledThere()
        {
            Start();
            var dispatcher = IoC.Instance.Resolve<IDispatcherService>(); // DroidDispatcherService, as MainActivity registers it
            // Called from the test thread, the action is handed to the UI thread and its result is
            // returned, so the two thread ids differ.
            int ui = dispatcher.ExecuteOnUiThread(() => Environment.CurrentManagedThreadId);
            Assert.NotEqual(Environment.CurrentManagedThreadId, ui);
            // The outer call is made from a pool thread; the inner call is then made on the UI
            // thread itself and is expected to run the action directly.
            var nested = Task.Run(() => dispatcher.ExecuteOnUiThread(() => dispatcher.ExecuteOnUiThread(() => Environment.CurrentManagedThreadId)));
            Assert.True(nested.Wait(10000)); // a wait on the UI thread for the UI thread would never end
            Assert.Equal(ui, nested.Result);
        }

        [Fact]
        public void EveryPageOpensBoundToItsViewModel()
        {
            UseFreeWebPort(); // the web pages start the local server as they come on screen
            App app = Start();
            var home = (MainMasterDetailPage)app.MainPage;
            var failures = new ConcurrentQueue<string>(); // a binding whose path its view model lacks
            // The message is a format string filled from MessageArgs, so the assert shows the
            // binding path that failed.
            EventHandler<BindingBaseErrorEventArgs> failed = (sender, e) => failures.Enqueue(string.Format(e.Message, e.MessageArgs));
            BindingDiagnostics.BindingFailed += failed;
            try
            {
                // Every concrete Page type in the app assembly is checked, apart from
                // WarningsListView.
                foreach (Type type in typeof(App).Assembly.GetTypes().Where(type => typeof(Page).IsAssignableFrom(type) && !type.IsAbstract
                    && type != typeof(WarningsListView))) // its view model is shown with the import's warnings, which the configurations list gives it
                {
                    // The view model is found by convention: the type named after the page plus
                    // Model, in MasterPageViewModel's namespace, for example SettingsView and
                    // SettingsViewModel. Pages without such a type are skipped.
                    Type viewModel = typeof(MasterPageViewModel).Assembly.GetType($"{typeof(MasterPageViewModel).Namespace}.{type.Name}Model");
                    if (viewModel == null)
                        continue;
                    // Resolve is generic, so it is called through reflection with the found type.
                    // The cast throws if the view model does not derive from
                    // BaseMobileNavigableViewModel.
                    var model = (BaseMobileNavigableViewModel)typeof(IoC).GetMethod(nameof(IoC.Resolve)).MakeGenericMethod(viewModel).Invoke(IoC.Instance, null);
                    // Failures from the previous page are dropped so each assert reports only this
                    // page's bindings.
                    failures.Clear();
                    model.Appear(); // the app's navigator finds its page and shows it
                    // The shown page is looked for in the main page, the detail navigation stack
                    // and the modal stack. The last page bound to this model is taken, and Last
                    // throws when none is.
                    Page page = new[] { app.MainPage }.Concat(home.Detail.Navigation.NavigationStack).Concat(home.Detail.Navigation.ModalStack).Last(shown => shown.BindingContext == model);
                    // A single tuple compares type, title against PageTitle, and the joined
                    // failures against an empty string, so one mismatch message shows all three.
                    Assert.Equal((type, model.PageTitle, ""), (page.GetType(), page.Title, string.Join("; ", failures)));
                }
            }
            finally
            {
                // Removing the handler in finally keeps the static event from holding this test's
                // handler after a failure.
                BindingDiagnostics.BindingFailed -= failed;
            }
        }
    }
}
