/*
 * Android launcher activity that hosts the shared Xamarin.Forms app and wires in Android-specific
 * services. OnCreate sets storage paths, initializes Forms and plugins, copies missing target
 * definition files from assets, rebuilds the IoC container and loads the app. It then attaches the
 * NFC source and schedules four background jobs. Later intents reach OnNewIntent, which routes NFC
 * tag discoveries through the nfcManager set in OnCreate and handles show-page requests.
 * OnBackPressed keeps the last press time and page hash between calls to require a second press on
 * the home page before exiting, and OnDestroy disconnects Bluetooth LE devices before killing the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Rendarel.Droid.Helpers;
using Rendarel.Droid.NFC;
using Rendarel.Droid.Receivers;
using Rendarel.Droid.Services;
using Rendarel.NFC;
using Applica.Resources;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using Rendarel.UI;
using Rendarel.UI.Services;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using FFImageLoading.Forms.Platform;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Components.Services;
using ObvaVex.Mobile.Activities;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Mobile.NFC;
using ObvaVex.Mobile.Services;
using ObvaVex.Mobile.Services.Contracts;
using ObvaVex.Mobile.Utils;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using Lottie.Forms.Droid;
using Plugin.BluetoothLE;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace Rendarel.Droid
{
    /// <summary>
    /// With SingleTask launch mode, an intent aimed at a running instance arrives in OnNewIntent
    /// instead of creating a second activity. The listed configuration changes are handled without
    /// recreating the activity, so rotation does not rerun OnCreate.
    /// </summary>
    [Activity(Label = "Controlla", Icon = "@drawable/ic_launcher", MainLauncher = true, ScreenOrientation = ScreenOrientation.Unspecified,
        WindowSoftInputMode = SoftInput.AdjustPan, Theme = "@style/ApplicaThemeWithActionBar",
        ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize,
        LaunchMode = LaunchMode.SingleTask)]
    public class MainActivity : IntentsLauncherFormsAppCompatActivity
    {
        /// <summary>
        /// Applied at the end of OnCreate, after the translucent status flag is cleared.
        /// </summary>
        private const string STATUS_BAR_COLOR = "#AEB0BA";
        /// <summary>
        /// Intent extra read in both OnCreate and OnNewIntent; the only value acted on is
        /// nameof(PacketsManagerViewModel).
        /// </summary>
        public const string ROOT_PAGE_KEY = "com.pribero.rootpage";
        /// <summary>
        /// Custom intent action matched in OnNewIntent to show a page in an already running
        /// instance.
        /// </summary>
        public const string ACTION_SHOW_PAGE = "ShowPageAction";

        /// <summary>
        /// Assigned in OnCreate and read by ManageNFCIntent to reach the current NFC source.
        /// </summary>
        BaseNFCManager nfcManager;
        /// <summary>
        /// Window in milliseconds within which a second back press on the home page closes the app.
        /// </summary>
        private const int TIME_DELAY = 2000;
        /// <summary>
        /// Time of the last handled back press; OnBackPressed compares it with now plus TIME_DELAY.
        /// </summary>
        private DateTime lastTimeBackPressed;
        /// <summary>
        /// Hash of the top page at the previous back press, so both presses must land on the same
        /// page instance.
        /// </summary>
        private int pageHashPreviouslyBackPressed;
        /// <summary>
        /// Set while the exit sequence runs so further presses neither start it again nor show the
        /// toast.
        /// </summary>
        private bool exiting = false;

        /// <summary>
        /// Entry-point dell'app per Android.
        /// </summary>
        /// <param name="bundle">Parametri.</param>
        protected override void OnCreate(Bundle bundle)
        {
            // Registered before base.OnCreate so that it is in place for the rest of startup.
            App.RegisterBaseUnhandledExceptionManager();
            base.OnCreate(bundle);
            // Runs on a thread pool thread, concurrently with the rest of OnCreate, so these file
            // operations do not delay the UI.
            Task.Run(() =>
            {
                DeleteNavigationHistory();
                CreateLogInfoFile();
            });
            //Su android ogni app ha uno spazio su disco, non creiamo una cartella specifica per Controlla
            WorkspacePathsProvider.AppName = string.Empty;
            // These paths are set before the target copy loop and InitIoC, which rely on
            // CommissioningConstants.
            CommissioningConstants.ApplicationDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            CommissioningConstants.ApplicationDataDir = PathUtils.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, WorkspacePathsProvider.AppName);
            // Built from ApplicationDataDir, so it must be assigned after the line above.
            ObvaVex.Communication.Constants.PathLogSerial = PathUtils.Combine(CommissioningConstants.ApplicationDataDir, "CommunicationLogs");

            // Overrides at runtime the AdjustPan mode declared in the Activity attribute.
            this.Window.SetSoftInputMode(SoftInput.AdjustResize);

            //Non usiamo la fullscreen su Android, ma usiamo la StatusBar personalizzata
            this.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;

            // Assigned before Forms.Init and LoadApplication so tabbed pages are inflated with
            // this layout.
            Xamarin.Forms.Platform.Android.FormsAppCompatActivity.TabLayoutResource = Resource.Layout.IntentsLauncherTabs;

            // Must precede the Device.Idiom check and LoadApplication, which depend on Forms being
            // initialized.
            Xamarin.Forms.Forms.Init(this, bundle);

            //Inizializzazione LottieAnimationView
            CachedImageRenderer.Init(null);
            AnimationViewRenderer.Init();
            //Inizializzazione plugin per ricerca delle activities (contiene la dispose all'act corrente, quindi lo recuperiamo così, anche se non è necessario)
            CrossCurrentActivity.Current.Init(this, bundle);
            //Inizializzazione plugin per bluetooth
            CrossBleAdapter.AndroidConfiguration.RefreshServices = true;
            // Settings of the BLE plugin's Android configuration, set before any Bluetooth service
            // is resolved from IoC.
            CrossBleAdapter.AndroidConfiguration.UseInternalSyncQueue = true;

            // Phones keep the orientation from the attribute; tablets and other idioms follow the
            // user's rotation setting.
            if (Device.Idiom != TargetIdiom.Phone)
            {
                //Solo su smartphone l'orientamento resta quello del manifest
                this.RequestedOrientation = ScreenOrientation.User;
            }

            //Copiamo dagli assets i target mancanti
            foreach (var targetFile in new[]
            {
                PathUtils.Combine(CommissioningConstants.TargetsDir, "ACU.tdef"),
                PathUtils.Combine(CommissioningConstants.TargetsDir, "ACU_HIGH_END.tdef"),
            })
            {
                // Existing files are skipped, so a target file already on disk is never
                // overwritten by the asset copy.
                if (File.Exists(targetFile))
                    continue;
                // The asset is looked up by file name alone, so assets are expected at the asset
                // root.
                using (var stream = this.Assets.Open(System.IO.Path.GetFileName(targetFile), Access.Streaming))
                {
                    // The directory is created only when a copy is needed; CreateDirectory does
                    // nothing if it already exists.
                    Directory.CreateDirectory(CommissioningConstants.TargetsDir);
                    using (var output = File.Create(targetFile))
                        stream.CopyTo(output);
                }
            }

            // Must run before any IoC.Instance.Resolve below, including the one inside the
            // background task.
            InitIoC();

            //Vogliamo usare solo path Unix per salvare i progetti
            PathUtils.UnixPath = true;
            // LoadTargetsInfo reads the target files copied above; the copy loop is synchronous,
            // so those files exist before this task starts.
            Task.Run(() =>
            {
                //Carichiamo gli InteropData per poterli mostrare in tutta l'App e nel Cloud.
                TargetsInfoManager.LoadTargetsInfo(CommissioningConstants.TargetsDir);
                var receiver = new NetworkStateReceiver();
                // The resolved IPlatformService is cast to DroidPlatformService; a different
                // implementation would yield a null listener.
                receiver.AddListener(IoC.Instance.Resolve<IPlatformService>() as DroidPlatformService);
                // Listens for the connectivity-change broadcast so the platform service is told
                // when network state changes.
                this.RegisterReceiver(receiver, new IntentFilter("android.net.conn.CONNECTIVITY_CHANGE"));
            });            

            // Any failure while reading the extra or resolving the view model is swallowed, and
            // the app loads with its default first page.
            try
            {
                var viewToShow = this.Intent?.GetStringExtra(ROOT_PAGE_KEY);
                if (viewToShow != null)
                {
                    if (viewToShow == nameof(PacketsManagerViewModel))
                    {
                        // Set before LoadApplication so the app opens directly on this view model.
                        App.InitialViewModel = IoC.Instance.Resolve<PacketsManagerViewModel>();
                    }
                }
            }
            catch
            {
                /* Tenta silenziosamente... */
            }

            LoadApplication(IoC.Instance.Resolve<UI.App>());

            // The NFC manager must be resolved after LoadApplication and receives the SToneNFC
            // source that ManageNFCIntent later checks for.
            nfcManager = IoC.Instance.Resolve<BaseNFCManager>();
            nfcManager.SetNfcSource(IoC.Instance.Resolve<SToneNFC>());
            (nfcManager as DroidNFCManager)?.Initialize(false);

            // One builder variable is reused for the four jobs, each scheduled right after it is
            // built.
            JobInfo.Builder builder = null;

            // Job id 1: runs between 1 and 5 seconds after scheduling, retries with exponential
            // backoff starting at 5 seconds, and persists across reboots. Scheduling an id that
            // already exists replaces the earlier job, so each launch reschedules it.
            builder = JobSchedulerHelper.CreateJobBuilderUsingJobId<UploadLogsService>(this, 1)
                .SetBackoffCriteria(5_000, BackoffPolicy.Exponential)
                .SetMinimumLatency(1_000).SetOverrideDeadline(5_000).SetPersisted(true);
            ((JobScheduler)this.GetSystemService("jobscheduler")).Schedule(builder.Build());

            // Job id 4, same timing and backoff as the log upload job.
            builder = JobSchedulerHelper.CreateJobBuilderUsingJobId<UploadDeviceSystemErrorsService>(this, 4)
                .SetBackoffCriteria(5_000, BackoffPolicy.Exponential)
                .SetMinimumLatency(1_000).SetOverrideDeadline(5_000).SetPersisted(true);
            ((JobScheduler)this.GetSystemService("jobscheduler")).Schedule(builder.Build());

            // Job id 2, same timing and backoff; ids must stay distinct or one job would replace
            // another.
            builder = JobSchedulerHelper.CreateJobBuilderUsingJobId<UploadCrashLogsService>(this, 2)
                .SetBackoffCriteria(5_000, BackoffPolicy.Exponential)
                .SetMinimumLatency(1_000).SetOverrideDeadline(5_000).SetPersisted(true);
            ((JobScheduler)this.GetSystemService("jobscheduler")).Schedule(builder.Build());

            // Periodic job id 3: 1000 * 60 * 15 = 900000 ms, a 15 minute period, which is the
            // shortest period Android accepts.
            builder = JobSchedulerHelper.CreateJobBuilderUsingJobId<ContentManagerNotifyUpdateService>(this, 3)
                .SetBackoffCriteria(5_000, BackoffPolicy.Exponential)
                .SetPeriodic(1000 * 60 * 15).SetPersisted(true);
            ((JobScheduler)this.GetSystemService("jobscheduler")).Schedule(builder.Build());

            // Clearing translucency and enabling system bar backgrounds are needed for
            // SetStatusBarColor to take effect.
            this.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            this.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            this.Window.SetStatusBarColor(Android.Graphics.Color.ParseColor(STATUS_BAR_COLOR));

            // Clears the exit flag so a new activity starts with back-press exit enabled.
            exiting = false;
        }

        protected override void OnNewIntent(Intent intent)
        {
            // A null intent gives a null action, matches no case and is still passed to the base
            // class.
            switch (intent?.Action)
            {
                case NfcAdapter.ActionTechDiscovered:
                    // Tag discoveries delivered to the running activity are forwarded to the NFC
                    // source.
                    ManageNFCIntent(intent);
                    break;
                case ACTION_SHOW_PAGE:
                    // Intent is non-null here because its Action matched a constant.
                    var viewToShow = intent.GetStringExtra(ROOT_PAGE_KEY);
                    if (viewToShow != null)
                    {
                        if (viewToShow == nameof(PacketsManagerViewModel))
                        {
                            var packetsViewModel = IoC.Instance.Resolve<PacketsManagerViewModel>();
                            // Shown as a root page rather than as a child page, then made visible
                            // with Appear.
                            packetsViewModel.ShowInChildPage = false;
                            packetsViewModel.Appear();
                        }
                    }
                    break;
            }

            // Always forwarded after local handling so the base activity sees every intent.
            base.OnNewIntent(intent);
        }
        protected override void OnDestroy()
        {
            // The finally block kills the process even if enumerating or disconnecting devices
            // throws.
            try
            {
                //In questo caso vogliamo disconnetterci dal dev prima di chiudere l'app e sappiamo che il metodo è sincrono
                var idx = 0;
                // Created signaled, so WaitOne returns at once when no device is connected.
                var waitHandle = new ManualResetEvent(true);
                // The connected-device query is awaited synchronously because OnDestroy cannot be
                // async.
                CrossBleAdapter.Current.GetConnectedDevices().GetAwaiter().GetResult().ForEach((d) =>
                {
                    // idx counts disconnections still pending and the handle is reset while any is
                    // outstanding.
                    idx++;
                    waitHandle.Reset();
                    //Devo uscire dal dispatcher perchè oltre al fatto che il metodo è sincrono, la coda di esecuzione è bloccata dalla cancellazione della coda di esecuzione.
                    //Non posso usare direttamente device.CancelConnection perchè devo prima disconnettere la comunicazione
                    TaskUtils.DoAction(() =>
                    {
                        try
                        {
                            d.CancelConnection();
                        }
                        finally
                        {
                            // Each finished cancellation decrements the counter; with two devices
                            // the first leaves ridx at 1 and the second reaches 0 and signals the
                            // handle.
                            var ridx = --idx;
                            if (ridx <= 0)
                                waitHandle.Set();
                        }
                    });
                });
                // Blocks the UI thread until the pending disconnections report completion.
                waitHandle.WaitOne();
            }
            finally
            {
                // Ends the process outright instead of leaving it cached by Android.
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }
        }

        /// <summary>
        /// The receiving of results from permission requests. This is called for all of the requests
        /// in this example; typically, you would want to take different actions depending on the
        /// requestCode parameter.
        /// </summary>
        /// <param name="requestCode">The request code passed in requestPermissions.</param>
        /// <param name="permissions">The permissions requested. Never null.</param>
        /// <param name="grantResults">
        /// The grant results for the corresponding permissions which is either
        /// PERMISSION_GRANTED or PERMISSION_DENIED. Never null.
        /// </param>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Passed to the permissions plugin so its pending permission requests complete with
            // these results.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        private void InitIoC()
        {
            // Clears every earlier registration, so recreating the activity rebuilds the container
            // from scratch.
            IoC.Reset();
            //Inizializza la parte condivisa.
            UI.App.InitIoC();
            //Declaro le dipendenze per la parte Android
            IoC.Instance.Register<IDispatcherService, DroidDispatcherService>(true);

            //Registrati i servizi universali poi qui faccio l'override per registrare quelli specifici android.
            IoC.Instance.Register<BaseNFCManager, DroidNFCManager>(true);
            // Android implementations are registered after UI.App.InitIoC so they take the place
            // of the shared registrations for the same contracts.
            IoC.Instance.Register<IWifiService, DroidWifiService>(true);
            IoC.Instance.Register<IResourceStreamer, DroidResourceStreamer>(true);
            IoC.Instance.Register<IDialogService, DroidDialogService>(true);
            IoC.Instance.Register<SToneNFC>(false);
            IoC.Instance.Register<IPdfOpener, DroidPdfOpener>(true);
            IoC.Instance.Register<IDialogOpener, DroidDialogOpener>(true);
            IoC.Instance.Register<LanguageService, DroidLanguageService>(false);
            IoC.Instance.Register<IMailSender, DroidMailSender>(false);
            IoC.Instance.Register<IPlatformService, DroidPlatformService>(true);
            IoC.Instance.Register<INotificationsUtility, NotificationsUtility>(true);
            IoC.Instance.Register<ObvaVex.Commissioning.Contracts.IStoreService, DroidStoreService>(false);            
            IoC.Instance.Register<ObvaVex.Services.IGeolocationService, DroidGeolocationService>(true);
            IoC.Instance.Register<IBluetootService, DroidBluetootService>(true);
            IoC.Instance.Register<IUpdateService, DroidUpdateService>(true);
            IoC.Instance.Register<IContextMenuService, DroidContextMenuService>(true);
            IoC.Instance.Register<IIdiomService, DroidIdiomService>(false);
            IoC.Instance.Register<ICloseApplication, DroidCloseApplicationService>(false);
            IoC.Instance.Register<IWebViewInfo, DroidWebViewInfo>(false);
            IoC.Instance.Register<ITextToSpeechService, DroidTextToSpeechService>(false);
            IoC.Instance.Register<INotificationService, DroidNotificationService>(false);
        }

        private void ManageNFCIntent(Intent intent)
        {
            // The tag travels as a parcelable extra of the NFC intent.
            var tagFromIntent = (Tag)intent.GetParcelableExtra(NfcAdapter.ExtraTag);
            // The tag is handed on only when the current source is SToneNFC; otherwise it is
            // ignored.
            if (nfcManager.NFCSource is SToneNFC NFCSource)
                NFCSource.OnTagDiscovered(tagFromIntent);
        }

        private void DeleteNavigationHistory()
        {
            // Removes the previous session's navigation history at every startup.
            var navFile = PathUtils.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "NavigationLogs", "nav-history.txt");
            if (File.Exists(navFile))
                File.Delete(navFile);
        }

        /// <summary>
        /// Rewrites the device info file on each launch while keeping the device GUID stable across
        /// launches.
        /// </summary>
        private void CreateLogInfoFile()
        {
            var dir = PathUtils.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), "LogInfos");
            var logFile = PathUtils.Combine(dir, "logInfos.nfo") ?? "";
            Directory.CreateDirectory(dir);
            var logInfo = new List<string>();

            var deviceUniqueGuid = "";
            if (File.Exists(logFile))
            {
                // The GUID is read back from the first line only: "DeviceGuid:x" splits on ':'
                // into two parts, so x becomes the GUID. An empty file gives null and a line with
                // any other number of parts is rejected.
                var lines = File.ReadLines(logFile).FirstOrDefault()?.Split(':');
                deviceUniqueGuid = lines != null && lines.Length == 2 ? lines[1] : null;
            }

            // A missing or rejected GUID is replaced by a new one, which then persists through the
            // write below.
            if (string.IsNullOrEmpty(deviceUniqueGuid))
                deviceUniqueGuid = Guid.NewGuid().ToString();

            // DeviceGuid must remain the first entry because only the first line is parsed on the
            // next launch.
            logInfo.AddRange(new List<string>
            {
                "DeviceGuid:" + deviceUniqueGuid,
                "ControllaVersion:" + DroidAppVersion.GetVersion(),
                $"{ApplicaStrings.BrandName}Build:{DroidAppVersion.GetBuild()}",
                "DeviceProduct:" + Build.Product + ",",
                "DeviceModel:" + Build.Model + ",",
                "DeviceId:" + Build.Id + ",",
                "Platform:Android,",
                "OS_SDK_INT:" + Build.VERSION.SdkInt + ",",
                "OSVersion:" + Build.VERSION.Release + ",",
            });

            // Echoes each entry to the debug output.
            logInfo.ForEach((i) => Debug.WriteLine(i));

            // Overwrites the whole file with the new entries.
            File.WriteAllLines(logFile, logInfo);
        }

        /// <summary>
        /// Picks one of several actions: ignore, close the menu, default navigation, go home, warn,
        /// or exit the app.
        /// </summary>
        public override void OnBackPressed()
        {
            var shouldGoBackward = false;
            var navigationInCurrentPageIsCompleted = false;
            var pageHashOnBackPressed = -1;
            Type topViewModelType = null;

            var rootPage = Xamarin.Forms.Application.Current.MainPage;
            var rootNavigation = rootPage.Navigation;
            var currentPageType = rootPage.GetType();
            var masterDetailPage = rootPage as MasterDetailPage;

            // Back is ignored on the disclaimer and forced update pages.
            if (currentPageType == typeof(DisclaimerView) || currentPageType == typeof(ForceAppUpdateView))
            {
                return;
            }

            // Se il menu è visibile nascondiamolo
            if (masterDetailPage != null && masterDetailPage.IsPresented)
            {
                // An open menu is just closed; the time is recorded but the page hash is not.
                masterDetailPage.IsPresented = false;
                lastTimeBackPressed = DateTime.Now;
                return;
            }

            // With a master-detail root, the detail page's navigation stack is the one examined.
            if (masterDetailPage != null)
                rootNavigation = masterDetailPage.Detail.Navigation;

            if (rootNavigation != null)
            {
                if (rootNavigation.NavigationStack.Count > 0)
                {
                    // The top page's hash and view model type identify where the user is for the
                    // home and double-press checks.
                    var topPage = rootNavigation.NavigationStack.Last();
                    topViewModelType = topPage.BindingContext.GetType();
                    pageHashOnBackPressed = topPage.GetHashCode();
                }

                // A single page on the stack means the user is at the root of the current
                // navigation.
                if (rootNavigation.NavigationStack.Count == 1)
                    shouldGoBackward = true; // Sono nella radice del menu che naviga.

                // Any modal page defers to default handling, which deals with it first.
                if (rootNavigation.ModalStack.Count > 0)
                    navigationInCurrentPageIsCompleted = true;
            }

            // Below the root, or with a modal open, the default back behavior is used.
            if (!shouldGoBackward || navigationInCurrentPageIsCompleted)
            {
                base.OnBackPressed();
                return;
            }

            // At the root of a page other than home, back navigates to a freshly created home view
            // model instead of leaving.
            if (MasterPageViewModel.GetHomeViewModelType() != topViewModelType)
            {
                var homeViewModel = MasterPageViewModel.HomeViewModelFactory();
                homeViewModel.ShowInChildPage = false;
                homeViewModel.Appear();
            }
            else
            {
                // Dobbiamo attivare un messaggio di conferma uscita quando stiamo sulla home dell'app.
                if (pageHashOnBackPressed == pageHashPreviouslyBackPressed && lastTimeBackPressed.AddMilliseconds(TIME_DELAY) > DateTime.Now && !exiting)
                {
                    exiting = true;
                    // The workspace channel is disconnected off the UI thread before the task is
                    // finished on the UI thread.
                    TaskUtils.DoAction(() =>
                    {
                        (IoC.Instance.Resolve<ObvaVex.Commissioning.ViewModels.WorkspaceDesignerViewModel>() as MobileWorkspace)?.
                            Channel?.Disconnect();

                        IoC.Instance.Resolve<IDispatcherService>().ExecuteOnUiThread(() =>
                        {
                            exiting = false;

                            // Removes the task from recents before ending the process.
                            FinishAndRemoveTask();
                            Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
                        });
                    });
                }
                else
                {
                    // No toast while the exit sequence is already running.
                    if (!exiting)
                        Android.Widget.Toast.MakeText(BaseContext, ApplicaStrings.PressAgainToExit, Android.Widget.ToastLength.Short).Show();
                }
            }

            // Recorded for every press that reaches this point, so the next press is compared
            // against this one.
            lastTimeBackPressed = DateTime.Now;
            pageHashPreviouslyBackPressed = pageHashOnBackPressed;
        }
    }
}
