/*
 * The jobs of the Android layer on the phone stand-in: the app started by its launcher (SplashScreen,
 * MainActivity) over the scene of a controller and its content, its Droid services as MainActivity
 * registers them, the person at the phone answering.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.App.Job;
using Android.Content;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using Android.Views;
using Android.Widget;
using ObvaVex.Communication;
using Plugin.BluetoothLE;
using Plugin.CurrentActivity;
using Applica.Resources;
using ArmillaCloud;
using Rendarel.Droid;
using ObvaVex;
using Rendarel.Services.Contracts;
using Rendarel.Tests.Commissioning;
using Rendarel.UI.ViewModels;
using Rendarel.UI.Views;
using Xunit;
using AppResource = Rendarel.Droid.Resource;

namespace Rendarel.Tests.Droid
{
    /// <summary>
    /// Each test drives the app the way a person at the phone would: it resolves view models and
    /// platform services from IoC, then checks the dialogs, intents, notifications, scheduled jobs
    /// and controller registers that result. xUnit creates a new instance for every test and
    /// disposes it afterwards, so every test gets its own WorkspaceSession.
    /// </summary>
    public sealed class PhoneJobsTests : IDisposable
    {
        /// <summary>
        /// The session supplies the controller, the mobile workspace and the helpers the tests call
        /// to answer the app or read registers, such as Register, Choose and Confirm.
        /// </summary>
        private readonly WorkspaceSession session = new WorkspaceSession(true);

        public void Dispose()
        {
            // CloseMobile is called only when a test left the workspace data loaded, so tests that
            // never open it, or that close it themselves, skip it.
            if (session.Mobile.DataLoaded)
                session.CloseMobile();
            session.Dispose();
        }

        /// <summary>
        /// Blocks until the action has run on the UI thread, so the test's next step sees what the
        /// action changed.
        /// </summary>
        private static void OnUiThread(Action action) => Xamarin.Forms.Device.InvokeOnMainThreadAsync(action).Wait();

        /// <summary>
        /// Fails the test as soon as DeviceUser.Tap reports that the view was not tapped.
        /// </summary>
        private static void Tap(Dialog dialog, int id) => Assert.True(DeviceUser.Tap(dialog.FindViewById<View>(id)));

        // The dialog on the screen that shows the view
        private static Dialog Showing(int viewId)
        {
            // The lambda below writes this on each poll, so after a successful wait it holds the
            // dialog that contained the view.
            Dialog dialog = null;
            // Each poll waits up to 100 ms for a dialog and checks whether it holds the view; a
            // dialog without it just leads to another poll, for up to 10 s overall.
            Assert.True(SpinWait.SpinUntil(() => (dialog = DeviceUser.WaitForDialog(100))?.FindViewById<View>(viewId) != null, 10000));
            return dialog;
        }

        [Fact]
        public void TheParameterEditorRefusesANumberOutOfItsLimits_AndWritesOneWithin_TheValueOfALabelPicked_AndADatePicked()
        {
            // The parameters looked up below come from the opened workspace, so the test stops
            // here if it does not open.
            Assert.True(session.OpenMobile());
            var parameters = IoC.Instance.Resolve<VariableListViewModel>();
            // Selecting a parameter on the UI thread makes the app show its editor; the local
            // function then waits for the dialog holding the view of that kind of editor, numeric,
            // list or date.
            Dialog Edit(string name, int viewId)
            {
                OnUiThread(() => parameters.SelectedParameter = session.Mobile.Workspace.GetParameter(name));
                return Showing(viewId);
            }
            Dialog editor = Edit("Speed", AppResource.Id.parameter_output);
            // Typing 9999 goes past the parameter's limits, so pressing OK must leave the dialog
            // open with an error text instead of writing.
            foreach (int key in new[] { AppResource.Id.button_9, AppResource.Id.button_9, AppResource.Id.button_9, AppResource.Id.button_9 })
                Tap(editor, key);
            Tap(editor, AppResource.Id.input_dialog_button_positive);
            Assert.True(editor.IsShowing);
            Assert.NotEmpty(editor.FindViewById<TextView>(AppResource.Id.parameter_error).Text);
            // The assertion expects the three deletes to leave one 9 of the four typed, so adding
            // 0 gives 90, which is within the limits and is written.
            foreach (int key in new[] { AppResource.Id.button_delete, AppResource.Id.button_delete, AppResource.Id.button_delete, AppResource.Id.button_0 })
                Tap(editor, key);
            Assert.Equal("90", editor.FindViewById<TextView>(AppResource.Id.parameter_output).Text);
            Tap(editor, AppResource.Id.input_dialog_button_positive);
            // The value typed is expected at register 100.
            Assert.Equal(90, session.Register(100, 90));

            editor = Edit("Mode", AppResource.Id.multi_item_list);
            // Picking the first row chooses its label, whose value 0 is then expected at register
            // 102.
            OnUiThread(() => editor.FindViewById<ListView>(AppResource.Id.multi_item_list).PerformItemClick(null, 0, 0)); // Off
            Tap(editor, AppResource.Id.input_dialog_button_positive);
            Assert.Equal(0, session.Register(102, 0));

            editor = Edit("Day", AppResource.Id.datepicker_single);
            Assert.Equal(new DateTime(2024, 1, 1), editor.FindViewById<DatePicker>(AppResource.Id.datepicker_single).DateTime);
            OnUiThread(() => editor.FindViewById<DatePicker>(AppResource.Id.datepicker_single).DateTime = new DateTime(2025, 3, 1));
            Tap(editor, AppResource.Id.input_dialog_button_positive);
            // 1 March 2025 is 1740787200 s since 1970, which is 26562 × 65536 + 19968, so register
            // 104 holds the high word 26562 and register 103 the low word 19968.
            Assert.Equal((26562, 19968), (session.Register(104, 26562), session.Register(103, 19968))); // its seconds since 1970, the low word first
        }

        [Fact]
        public void TheDurationEditorOpensOnTheParameterValue_AndWritesTheDurationTyped()
        {
            Assert.True(session.OpenMobile());
            var delay = session.Mobile.Workspace.GetParameter("Delay");
            // The editor is opened only once the parameter shows 90000, so the fields checked next
            // come from that value.
            Assert.True(SpinWait.SpinUntil(() => delay.Value == "90000", 10000)); // 1 min 30 s, in ms
            OnUiThread(() => IoC.Instance.Resolve<VariableListViewModel>().SelectedParameter = delay);
            Dialog editor = Showing(AppResource.Id.button_hh);
            // 90000 ms splits into 0 hours, 1 minute and 30 seconds, each shown with two digits.
            Assert.Equal(new[] { "00", "01", "30" }, new[] { AppResource.Id.button_hh, AppResource.Id.button_mm, AppResource.Id.button_ss }.Select(id => editor.FindViewById<TextView>(id).Text));
            // The minutes field is tapped before typing 0 and 2, so minutes become 02 while hours
            // and seconds stay, giving 2 min 30 s.
            foreach (int key in new[] { AppResource.Id.button_mm, AppResource.Id.button_0, AppResource.Id.button_2 })
                Tap(editor, key);
            Tap(editor, AppResource.Id.input_dialog_button_positive);
            // 2 min 30 s is 150000 ms, which is 2 × 65536 + 18928, so register 105 holds the low
            // word 18928 and register 106 the high word 2.
            Assert.Equal((18928, 2), (session.Register(105, 18928), session.Register(106, 2))); // 2 min 30 s, the low word first
        }

        [Fact]
        public void AnAlarmOfTheLogShowsItsNameAndTimes()
        {
            Assert.True(session.OpenMobile());
            var alarms = IoC.Instance.Resolve<AlarmListViewModel>();
            // The log must hold exactly one alarm before it is picked, and the wait gives the log
            // up to 10 s to fill after the workspace opens.
            Assert.True(SpinWait.SpinUntil(() => alarms.HistoryAlarmItemList.Count == 1, 10000));
            var alarm = alarms.HistoryAlarmItemList[0];
            OnUiThread(() => alarms.SelectedHistoryAlarm = alarm);
            Dialog shown = Showing(AppResource.Id.alarm_okButton);
            // The list text of the start time has a line break, while the dialog shows it on one
            // line, so the expected text swaps the break for a space.
            Assert.Equal(("Fan_Alarm", alarm.DateTimeStartText.Replace("\n", " ")), (shown.FindViewById<TextView>(AppResource.Id.alarm_alarmCode).Text, shown.FindViewById<TextView>(AppResource.Id.alarm_timeStartValue).Text));
            Assert.Equal("- - -", shown.FindViewById<TextView>(AppResource.Id.alarm_timeStopValue).Text);
            Tap(shown, AppResource.Id.alarm_okButton);
            Assert.False(shown.IsShowing);
        }

        [Fact]
        public void AMailDraftCarriesItsAttachment_APdfIsOpened_AndTheStoreShowsTheApp()
        {
            // A file holding only a PDF header is enough, since the test checks the intents the
            // app starts and not what a viewer reads.
            string pdf = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "Guide.pdf");
            File.WriteAllText(pdf, "%PDF-1.4");
            IoC.Instance.Resolve<IMailSender>().ShowDraft("Alarms", "See the log", false, new[] { "service@example.com" }, new string[0], new string[0], new[] { pdf });
            // WaitForActivity gives the intent the app started, and Finish answers it with Ok, as
            // the person coming back from the mail app.
            Intent mail = DeviceUser.WaitForActivity();
            DeviceUser.Finish(Result.Ok, null);
            // When the app wraps the mail in a chooser, the chooser intent carries the mail as its
            // EXTRA_INTENT; otherwise the started intent is the mail itself.
            var draft = (Intent)mail.GetParcelableExtra(Intent.ExtraIntent) ?? mail;
            Assert.Equal((Intent.ActionSendMultiple, "Alarms"), (draft.Action, draft.GetStringExtra(Intent.ExtraSubject)));
            // One attachment path was given, so exactly one stream is expected.
            Assert.Single(draft.GetParcelableArrayListExtra(Intent.ExtraStream));

            IoC.Instance.Resolve<IPdfOpener>().OpenPDF(pdf);
            Intent viewer = DeviceUser.WaitForActivity();
            DeviceUser.Finish(Result.Ok, null);
            Assert.Equal((Intent.ActionView, "application/pdf"), (viewer.Action, viewer.Type));

            IoC.Instance.Resolve<ObvaVex.Commissioning.Contracts.IStoreService>().NavigateToStore();
            Intent store = DeviceUser.WaitForActivity();
            DeviceUser.Finish(Result.Ok, null);
            // The store is opened with a market URI that names the app's package.
            Assert.Equal("market://details?id=com.pribero.controlla", store.Data.ToString());
        }

        [Fact]
        public void APlainTextMailDraftCarriesItsBody()
        {
            // With no recipients and no attachments, the draft must still carry the body text
            // given as the second argument.
            IoC.Instance.Resolve<IMailSender>().ShowDraft("Warnings", "See the log", false, new string[0], new string[0], new string[0]);
            Intent mail = DeviceUser.WaitForActivity();
            DeviceUser.Finish(Result.Ok, null);
            var draft = (Intent)mail.GetParcelableExtra(Intent.ExtraIntent) ?? mail;
            Assert.Equal("See the log", draft.GetStringExtra(Intent.ExtraText));
        }

        [Fact]
        public void BackClosesTheMenu_LeadsHome_AndThereAsksToPressAgain()
        {
            // Both casts need MainActivity to be the current activity and the master-detail page
            // to be the Forms main page of the running app.
            var activity = (MainActivity)CrossCurrentActivity.Current.Activity;
            var home = (MainMasterDetailPage)Xamarin.Forms.Application.Current.MainPage;
            OnUiThread(() => home.IsPresented = true);
            // A first back with the menu open only closes the menu.
            OnUiThread(activity.OnBackPressed);
            Assert.False(home.IsPresented);

            // Settings shown as a page of the detail, not as a child page, move the app away from
            // home, so the next back has a page to return from.
            OnUiThread(() =>
            {
                var settings = IoC.Instance.Resolve<SettingsViewModel>();
                settings.ShowInChildPage = false;
                settings.Appear();
            });
            OnUiThread(activity.OnBackPressed);
            // The detail's navigation page then shows ConnectionView, which this test treats as
            // home.
            Assert.IsType<ConnectionView>(((Xamarin.Forms.NavigationPage)home.Detail).CurrentPage);
            OnUiThread(activity.OnBackPressed);
            // A back on home only shows a toast asking for another press and leaves the activity
            // running.
            Assert.Equal(ApplicaStrings.PressAgainToExit, Toast.Shown.Last());
            Assert.False(activity.IsFinishing);
        }

        [Fact]
        public void ASecondBackOnHomeEndsTheApp_WhichFirstClosesItsBluetoothConnections()
        {
            // A peripheral linked to the controller's RTU port is added with an RSSI of -50 and
            // connected, so the app has a Bluetooth connection open when it ends.
            var config = new BLEConfig();
            var peripheral = new Peripheral("Boiler", "127.0.0.1", session.Controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            ((Adapter)CrossBleAdapter.Current).AddPeripheral(peripheral, -50);
            peripheral.Connect();
            var activity = (MainActivity)CrossCurrentActivity.Current.Activity;
            // Two backs in a row on home: the first asks for another press and the second ends the
            // app.
            OnUiThread(activity.OnBackPressed);
            OnUiThread(activity.OnBackPressed);
            // Ending the app must both finish the activity and disconnect the peripheral, and the
            // wait requires both together.
            Assert.True(SpinWait.SpinUntil(() => activity.IsFinishing && peripheral.Status == ConnectionStatus.Disconnected, 10000));
            // The process-kill signal must already be set when the wait ends.
            Assert.True(Android.OS.Process.Killed.WaitOne(0));
        }

        [Fact]
        public void AFirmwareChosenFromTheFolderIsFlashedByTheUpdateService_AndTheDeviceDisconnected()
        {
            // The device reports the legacy firmware section (21 + 100 bytes): serial, OEM, machine and project
            var legacy = new byte[100];
            // In the 100-byte section the serial sits at 45, the OEM identifier at 52 and the
            // project identifier at 84, each identifier 16 bytes from Guid.ToByteArray; the
            // machine name goes at 68 as UTF-8, leaving it 16 bytes before the project.
            new byte[] { 0xAB, 0xCD, 0xEF }.CopyTo(legacy, 45);
            WorkspaceSession.Oem.ToByteArray().CopyTo(legacy, 52);
            System.Text.Encoding.UTF8.GetBytes(WorkspaceSession.Machine).CopyTo(legacy, 68);
            WorkspaceSession.Project.ToByteArray().CopyTo(legacy, 84);
            // The identification answer is the controller's own slave id bytes followed by this
            // section.
            session.Controller.Memory.SlaveId = Convert.FromHexString(Rendarel.Tests.Modbus.ControllerSession.SlaveId).Concat(legacy).ToArray();
            Assert.True(session.OpenMobile());

            // A 200-byte image holding the values 0 to 199, compared byte for byte after the
            // flash.
            var image = Enumerable.Range(0, 200).Select(i => (byte)i).ToArray();
            Directory.CreateDirectory(session.Mobile.Paths.FirmwareFolder);
            using (var pack = System.IO.Compression.ZipFile.Open(Path.Combine(session.Mobile.Paths.FirmwareFolder, "boiler.pack"), System.IO.Compression.ZipArchiveMode.Create))
            {
                // The header describes one area (AREAVAL 0x0002) with one file, app.bin, and a CRC
                // computed over the image with start value 0xFFFF, matching the image written
                // next.
                using (var header = new StreamWriter(pack.CreateEntry("header.ini").Open()))
                    header.Write("[INFO]\nMACHINE_TYPE=0x0102\nHW_CODE=489\nNUM_AREA=1\n[AREA1]\nNUMFILE=1\nAREAVAL=0x0002\nRELEASE=0x0100\nCRC_TYPE=2\n" +
                        $"CRC_RESULT={new ObvaVex.Utils.Crc16().ComputeChecksum(image, 0xFFFF)}\nFILENAME1=app.bin\nOFFSET1=0x8000\n");
                using (var app = pack.CreateEntry("app.bin").Open())
                    app.Write(image);
            }
            UploadFirmwareViewModel.alreadyUpdating = false; // an update that an earlier test began may still wait for its answer
            // FullDownload waits for the file choice and later for the success confirmation, so it
            // runs on another task while the test answers those prompts.
            var update = Task.Run(IoC.Instance.Resolve<UploadFirmwareViewModel>().FullDownload);
            session.Choose("boiler.pack");
            var notifications = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            // Notification 1069 showing the update text marks the update service in the
            // foreground, and the next wait gives it up to 60 s to go away.
            Assert.True(SpinWait.SpinUntil(() => notifications.ActiveNotifications.TryGetValue(1069, out var shown) && shown.ContentText == ApplicaStrings.UpdateFirmware, 10000));
            Assert.True(SpinWait.SpinUntil(() => !notifications.ActiveNotifications.ContainsKey(1069), 60000)); // the service leaves the foreground when the flash ends
            session.Confirm(Rendarel.Resources.RendarelStrings.UpdateSuccessfull);
            Assert.True(update.Wait(10000));
            // The image must be found in area 2, the AREAVAL of the header.
            Assert.Equal(image, session.Controller.Memory.Bootloader.Image(2));
            var power = (Android.OS.PowerManager)Application.Context.GetSystemService(Context.PowerService);
            // The controller must have left boot mode after the flash.
            Assert.False(session.Controller.Memory.Bootloader.InBootMode);
            Assert.True(SpinWait.SpinUntil(() => !session.Mobile.DataLoaded && !power.HeldWakeLocks.Contains(nameof(Rendarel.Droid.Services.DroidUpdateService)), 10000)); // released once the update's answer is handed on
        }

        [Fact]
        public void TheContentJobNotifiesAnUpdateOfThePackageOfTheDeviceUsedBefore()
        {
            // Opening and closing the workspace records this controller's package as the one used
            // before, which the job then checks.
            Assert.True(session.OpenMobile());
            session.CloseMobile();
            // 100 plus the clock's ticks modulo 1000000 gives a revision between 100 and 1000099.
            int revision = 100 + (int)(DateTime.UtcNow.Ticks % 1000000); // newer than any the phone was told of
            File.WriteAllText(WorkspaceSession.Paths(session.Packages).ManifestFilePath, $"{{\"PackageRevision\":\"{revision}\"}}");
            // Job 3 is run at once, and the assertion fails if the scheduler does not run it.
            Assert.True(((JobScheduler)Application.Context.GetSystemService("jobscheduler")).Run(3)); // its period is over
            var notifications = (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);
            // Notification 2001 with the update-available title is what the job must leave.
            Assert.True(SpinWait.SpinUntil(() => notifications.ActiveNotifications.TryGetValue(2001, out var update) && update.ContentTitle == ApplicaStrings.UpdateAvailable, 10000));
        }

        [Fact]
        public void ThePhoneIsOnlineWhileAProbedSiteAnswers_ThoughAnotherFailsFirst()
        {
            string settings = WorkspacePathsProvider.RendareltionSettingsPath;
            // A loopback address on port 9 is put first among the probe sites; the test expects it
            // to fail and TryConnect must still report online through a later site within 5 s.
            File.WriteAllText(settings, File.ReadAllText(settings).Replace("ProbeURLs = ", "ProbeURLs = http://127.0.0.1:9/,"));
            Assert.True(Rendarel.Droid.Services.DroidPlatformService.TryConnect(5000));
        }

        [Fact]
        public void TheUploadJobsOfTheNextStartSendTheQueuedLogs_CrashLogsAndSystemErrors_AndRemoveThem()
        {
            // This object receives the uploads once its base URL is added to the settings below.
            using var cloud = new ArmillaCloudStandIn(0);
            // Only queue files written after this moment are expected to be sent, so logs left by
            // other tests do not count.
            DateTime started = DateTime.UtcNow;
            Assert.True(session.OpenMobile()); // its logs are read and queued
            session.CloseMobile();
            string documents = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), name = Guid.NewGuid().ToString();
            string crash = Path.Combine(documents, "CrashLogsQueue", name + ".txt"), errors = Path.Combine(documents, "DeviceSystemErrors", name + ".xml");
            foreach (string file in new[] { crash, errors })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                File.WriteAllText(file, "<errors/>");
            }
            // The logs queued by the opening, the crash log and the system-error file must all be
            // removed once uploaded.
            string[] queued = Directory.GetFiles(CommissioningConstants.LogQueueDirectory).Where(file => File.GetLastWriteTimeUtc(file) >= started).Append(crash).Append(errors).ToArray();
            // Opening the workspace must have queued at least one log.
            Assert.NotEmpty(queued.SkipLast(2));
            File.AppendAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[ARMILLA]\nBaseURL = {cloud.BaseUrl}\n");

            // The restart schedules the upload jobs, which now read the base URL added above.
            Phone.Start(CommissioningConstants.ApplicationDataDir); // the next start schedules the jobs
            var scheduler = (JobScheduler)Application.Context.GetSystemService("jobscheduler");
            // Jobs 1, 2 and 4 are run at once, and All stops at the first one the scheduler does
            // not run.
            Assert.True(new[] { 1, 2, 4 }.All(scheduler.Run));
            // The result of this wait is not checked, because the next line asserts that every
            // file is gone.
            SpinWait.SpinUntil(() => queued.All(file => !File.Exists(file)), 10000);
            Assert.Empty(queued.Where(File.Exists));
            // Files that were sent turn up in the upload folders under the names they had in the
            // queue.
            Assert.True(File.Exists(Path.Combine(session.Uploads, "crash-logs", Path.GetFileName(crash))));
            Assert.True(File.Exists(Path.Combine(session.Uploads, "device-system-errors", name + ".xml")));
            // The sent logs carry the project's identifier, and at least one model must arrive
            // with a non-null first element.
            Assert.Contains(cloud.Logs, log => log.Contains(WorkspaceSession.Project.ToString()));
            Assert.Contains(cloud.Models.Values, model => model[0] != null);
        }

        [Fact]
        public async Task ThePhonesPositionIsFoundWhileALocationProviderIsOn()
        {
            var locations = (Android.Locations.LocationManager)Application.Context.GetSystemService(Context.LocationService);
            var geolocation = IoC.Instance.Resolve<ObvaVex.Services.IGeolocationService>(); // as MainActivity registers it
            // SetPosition sets the position that the location providers then report.
            locations.SetPosition(45.5, 12.25);
            var position = await geolocation.TryGetPositionAsync(null);
            Assert.Equal((45.5, 12.25), (position.Latitude, position.Longitude));

            // With the GPS and network providers off, the service must report an unknown position.
            locations.SetProviderEnabled(Android.Locations.LocationManager.GpsProvider, false);
            locations.SetProviderEnabled(Android.Locations.LocationManager.NetworkProvider, false);
            try
            {
                Assert.True((await geolocation.TryGetPositionAsync(null)).IsUnknown);
            }
            finally
            {
                // The providers are turned back on even when the assertion fails, so later tests
                // find them on.
                locations.SetProviderEnabled(Android.Locations.LocationManager.GpsProvider, true);
                locations.SetProviderEnabled(Android.Locations.LocationManager.NetworkProvider, true);
            }
        }
    }
}
