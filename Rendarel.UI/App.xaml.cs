/*
 * Bootstraps the application and keeps it running across lifecycle changes. InitIoC registers the
 * services in IoC.Instance, including the IRegistryService and ITaskService implementations the
 * constructor resolves. The constructor then picks the UI language and shows either the disclaimer
 * or the connection view model. Start, sleep and resume switch the local server listener, the
 * dialog service's sleeping flag and HTTP monitoring together. The local server methods share a
 * flag so listening resumes only if it was on at sleep. An AppDomain handler writes a crash report
 * file.
 */
using System;
using System.Reflection;
using System.Text;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ObvaVex;
using ObvaVex.Mobile.Services;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using Rendarel.Legacy;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using Rendarel.Services.Atvise;
using Rendarel.ViewModels.BaseClasses;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using Applica.Http;
using Rendarel.Utils;
using ObvaVex.Utils;
using System.IO;
using ObvaVex.Commissioning.WebServices;
using ObvaVex.Services;

namespace Rendarel.UI
{
    public partial class App : Application
    {
        /// <summary>
        /// Set by StopLocalServer only when the listener was active, and cleared by
        /// StartLocalServer when it restarts it, so a server that was never started stays off after
        /// a resume.
        /// </summary>
        bool webServiceWasActive;
        IRegistryService registryService;
        LocalServersManager localServersManager;
        XamarinFormsDialogService dialogService;

        /// <summary>
        /// Resolved on first access and then cached; the constructor reads it before
        /// InitializeComponent runs.
        /// </summary>
        protected IRegistryService RegistryService
        {
            get
            {
                if (registryService == null)
                    registryService = IoC.Instance.Resolve<IRegistryService>();

                return registryService;
            }
        }

        protected LocalServersManager LocalServersManager
        {
            get
            {
                if (localServersManager == null)
                    localServersManager = IoC.Instance.Resolve<LocalServersManager>();

                return localServersManager;
            }
        }
        /// <summary>
        /// The as cast gives null when the registered dialog service is another type, and because
        /// the field then stays null the resolve is repeated on each access.
        /// </summary>
        protected XamarinFormsDialogService DialogService
        {
            get
            {
                if (dialogService == null)
                    dialogService = IoC.Instance.Resolve<IDialogService>() as XamarinFormsDialogService;

                return dialogService;
            }
        }

        /// <summary>
        /// When set before the App is built, this replaces the view model from
        /// ConnectionViewModelFactory once the disclaimer check passes; null uses the factory.
        /// </summary>
        public static BaseMobileNavigableViewModel InitialViewModel { get; set; }

        public App()
        {
            MobileWorkspace.LandingViewModelFactory = MasterPageViewModel.ConnectPageViewModelFactory;

            string appLang;
            // A false return means no language is stored; then the system language is used, and
            // "en-US" if that is null.
            if (!RegistryService.TryGetValue("RendareltionLanguage", out appLang, "en-US"))
                appLang = IoC.Instance.Resolve<LanguageService>().GetSystemLanguage() ?? "en-US";

            LanguageService.SetLanguage(appLang);

            InitializeComponent();
            IoC.Instance.Resolve<ITaskService>().UnhandledTaskException += UnhandledTaskException;

            // On iOS MainPage gets an empty placeholder page before any view model appears.
            if (Device.RuntimePlatform == "iOS")
            {
                MainPage = new Xamarin.Forms.Page();
            }

            int eulaVersion;
            // The default of 0 covers a missing value, so the disclaimer shows until version 1 is
            // stored; any other stored number shows it again.
            RegistryService.TryGetValue("EulaVersion", out eulaVersion, 0);
            if (eulaVersion != 1)
            {
                IoC.Instance.Resolve<DisclaimerViewModel>().Appear();
            }
            else
            {
                var viewModel = InitialViewModel != null ? InitialViewModel : MasterPageViewModel.ConnectionViewModelFactory.Invoke();

                viewModel.ShowInChildPage = false;
                viewModel.Appear();
            }
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            LoggerTrace.Write("OnStart: Application");
            // Old cached logs are cleared on every start, before the local server is considered.
            IoC.Instance.Resolve<WorkspaceDesignerViewModel>().ClearOldCachedLogs();
            StartLocalServer();
            DialogService.IsSleeping = false;
            BaseHttpManager.MonitoringEnabled = true;
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
            LoggerTrace.Write("OnSleep: Application");
            // Records whether the listener was running before stopping it, so OnResume can restore
            // the same state.
            StopLocalServer();
            DialogService.IsSleeping = true;
            BaseHttpManager.MonitoringEnabled = false;
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            LoggerTrace.Write("OnResume: Application");
            StartLocalServer();
            DialogService.IsSleeping = false;
            BaseHttpManager.MonitoringEnabled = true;
        }
        /// <summary>
        /// Public entry point that reruns the resume steps from outside the lifecycle callbacks.
        /// </summary>
        public void ResumeApplication()
        {
            OnResume();
        }
        public void StartLocalServer()
        {
            // Example: listener active at sleep, so the flag becomes true and listening stops; on
            // resume the flag is cleared and StartListen runs. On the first OnStart the flag is
            // still false, so nothing starts.
            if (webServiceWasActive)
            {
                webServiceWasActive = false;
                LocalServersManager.StartListen();
            }
        }
        public void StopLocalServer()
        {
            if (LocalServersManager.IsActive)
            {
                webServiceWasActive = true;
                LocalServersManager.StopListen();
            }
        }

        /// <summary>
        /// Static so it can run before an App instance exists; the constructor and the lazy
        /// properties resolve from these registrations.
        /// </summary>
        public static void InitIoC()
        {
            IoC.Instance.SetEntryAssembly(Assembly.GetExecutingAssembly());

            // INTERFACES //
            IoC.Instance.Register<IMobileNavigator, MainMasterDetailPage>(true);
            IoC.Instance.Register<WorkspaceDesignerViewModel, MobileWorkspace>(true);

            // Web Services //
            IoC.Instance.Register<LocalServersManager>(true);

            //SYTERIA C# AND UTILS
            IoC.Instance.Register<ConversionService>(true);
            IoC.Instance.Register<IRegistryService, MobileSettingsService>(true);

            // Atvise /
            IoC.Instance.Register<ObvaVex.Commissioning.WebServices.Atvise.Services.AtviseManager>(true);
            IoC.Instance.Register<ObvaVex.Commissioning.WebServices.Atvise.Services.BaseNavigateToService, NavigateToService>(false);
            IoC.Instance.Register<ObvaVex.Commissioning.WebServices.Atvise.Services.BaseOpenDocumentService, OpenDocumentService>(false);
            IoC.Instance.Register<ObvaVex.Commissioning.WebServices.Atvise.Services.BaseSetAppConfigService, SetAppConfigService>(false);
            IoC.Instance.Register<ObvaVex.Commissioning.WebServices.Atvise.Services.BaseEditParameterService, EditParameterService>(false);
            IoC.Instance.Register<ObvaVex.Commissioning.WebServices.Atvise.Services.BaseEditMultistateParameterService, EditMultistateParameterService>(false);
            IoC.Instance.Register<ObvaVex.Commissioning.WebServices.Atvise.Services.BaseInvokeCommandService, InvokeCommandService>(false);

            IoC.Instance.Register<ILoadingService, DefaultLoadingService>(true);
            IoC.Instance.Register<ObvaVex.Targeting.Services.ITargetsManager, ObvaVex.Targeting.Services.TargetsManager>(true);
            IoC.Instance.Register<LoadingViewModel>(true);
            IoC.Instance.Register<TextMessageViewModel>(true);
            IoC.Instance.Register<CommunicationStatusService>(true);
            IoC.Instance.Register<LegacyManager>(true);
            IoC.Instance.Register<IPosixZoneService, DefaultPosixZoneService>(true);
            IoC.Instance.Register<ILogsDbService, LogsDatabase>(false);
            IoC.Instance.Register<ITaskService, TaskService>(true);
        }
        /// <summary>
        /// Static hook that routes unhandled AppDomain exceptions to the crash log writer.
        /// </summary>
        public static void RegisterBaseUnhandledExceptionManager()
        {
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        void UnhandledTaskException(object sender, TaskExceptionEventArgs e)
        {
        }

        /// <summary>
        /// Builds the crash report in the documents folder under CrashLogsQueue, creating that
        /// folder if needed. The report holds any device info lines, the event args, the exception
        /// object and the LoggerTrace contents.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            string commonPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            string crashLogsPath = PathUtils.Combine(commonPath, "CrashLogsQueue");
            string logInfosPath = PathUtils.Combine(commonPath, "LogInfos", "logInfos.nfo");
            string navLogsDirectory = PathUtils.Combine(commonPath, "NavigationLogs");
            PathUtils.Combine(navLogsDirectory, "nav-history.txt");
            
            if (!Directory.Exists(crashLogsPath))
                Directory.CreateDirectory(crashLogsPath);

            var userName = "";
            string[] infosLines = new string[] { };
            var exceptionMessageBuilder = new StringBuilder();
            
            if (File.Exists(logInfosPath))
            {
                infosLines = File.ReadAllLines(logInfosPath);
                if (infosLines.Length > 0)
                {
                    // The first line is read as key:value; "User:tech" gives "tech", while "a:b:c"
                    // or a line without a colon gives null, which is replaced by a new GUID.
                    var userNameLine = infosLines[0].Split(':');
                    userName = userNameLine.Length == 2 ? userNameLine[1] : null;

                    if (string.IsNullOrEmpty(userName))
                        userName = Guid.NewGuid().ToString();

                    exceptionMessageBuilder.AppendLine("Device Informations:");
                    infosLines.ForEach(i => exceptionMessageBuilder.AppendLine(i));
                    exceptionMessageBuilder.AppendLine();
                }
            }

            exceptionMessageBuilder.AppendLine(e.ToString());
            exceptionMessageBuilder.AppendLine(e.ExceptionObject.ToString());
            exceptionMessageBuilder.AppendLine(LoggerTrace.ToString());
            // The second info line is taken as the version. With lines "User:tech" and "2.1" the
            // file is log_<timestamp>_2.1_tech.txt. Without the info file the user part stays
            // empty, so the name ends in "_.txt".
            var version = infosLines.Length > 1 ? infosLines[1] : "noVersion";
            var crashLogName = $"log_{DateTime.Now:yyyy-MM-dd_HH-mm-ss}_{version}_{userName}.txt";

            File.WriteAllText(PathUtils.Combine(crashLogsPath, crashLogName), exceptionMessageBuilder.ToString());
        }
    }
}
