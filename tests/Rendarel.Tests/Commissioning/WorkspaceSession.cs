/*
 * Test helper: the scene of a workspace. A controller stand-in (its Report Slave ID names the OEM,
 * machine and project; file 11 holds the model with its Modbus and log layouts and an English
 * language pack; file 1000 a log of yesterday; an alarm is active), a content stand-in with the product's package (two profiles,
 * Admin guarded by the Pwd parameter, a factory configuration, the multistate labels and the manuals), the multistate labels and
 * manuals already in the local cache, and the services that the workspace needs, the dialogs on the
 * Android stand-in. Connect() opens the Modbus link and hands the device to the targets manager, as a
 * connection does; the person at the phone answers. A mobile session starts the app on the phone
 * stand-in instead (SplashScreen, then MainActivity, which registers MobileWorkspace and its services).
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;
using Android.Widget;
using System.Formats.Tar;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ContentServer;
using Controller;
using Newtonsoft.Json;
using Plugin.CurrentActivity;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex.Mobile.Contracts;
using ObvaVex.Mobile.NFC;
using ObvaVex.Mobile.Services;
using ObvaVex.Services;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Targeting.Services;
using Rendarel.Droid.Services;
using Rendarel.Legacy;
using Rendarel.Modbus;
using Rendarel.NFC;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using Rendarel.Tests.Droid;
using Rendarel.Tests.Modbus;
using Rendarel.Tests.NFC;
using Rendarel.Tests.Targeting;

namespace Rendarel.Tests.Commissioning
{
    public sealed class WorkspaceSession : IDisposable
    {
        public static readonly Guid Project = Guid.NewGuid();
        public static readonly Guid Oem = Guid.NewGuid();
        public const string Machine = "M1";
        private const uint Password = 0x10, AlarmReset = 0x20, AlarmCode = 0x40, AlarmStatus = 0x80, AlarmTime = 0x100, Configurable = 0x400, AlarmActive = 0x4000, AlarmActiveCode = 0x8000,
            WipeHistory = 0x10000, YearMonth = 0x20000, DayHour = 0x40000, MinSec = 0x80000, Editable = 0x10000000;

        private readonly string root = Directory.CreateTempSubdirectory("workspace").FullName;
        public string Packages => Path.Combine(root, "packages");

        public string Uploads => Path.Combine(root, "uploads");
        private readonly ContentServerStandIn content;
        private LegacyManager legacy;
        private AlertDialog answered;
        private Network network;

        private static ConnectivityManager Connectivity => (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);

        public WorkspaceSession(bool mobile = false, string levelUnit = null)
        {
            CultureInfo.DefaultThreadCurrentUICulture = new CultureInfo("en-US");
            CommissioningConstants.ApplicationDataDir = Path.Combine(root, "app");
            Controller = new ControllerStandIn(WriteController(Path.Combine(root, "controller"), levelUnit), 0, 0);
            content = new ContentServerStandIn(WritePackage(Packages), Uploads, 0);
            Directory.CreateDirectory(CommissioningConstants.ApplicationDataDir);
            File.WriteAllText(WorkspacePathsProvider.RendareltionSettingsPath, $"[CONTENT]\nBaseURL = {content.BaseURL}\n[ARMILLA]\nBaseURL = http://127.0.0.1:9/appconn\n" +
                $"[CONNECTIVITY]\nProbeURLs = {content.BaseURL}/packages/{Oem}/{Project}/1.2_{Machine}/info\n");
            WriteLocalContent();

            ClearScreen();
            if (mobile)
            {
                // The phone starts the app, whose MainActivity registers its services; the EULA was accepted before
                new MobileSettingsService().TrySetValue("EulaVersion", 1);
                Phone.Start(CommissioningConstants.ApplicationDataDir);
                network = Connectivity.Connect(ConnectivityType.Wifi, "\"Lab\""); // the phone is on the lab's Wi-Fi
            }
            else
            {
                FormsFixture.Init();
                CrossCurrentActivity.Current.Activity = new Activity();
                IoC.Reset();
                IoC.Instance.Register<IDispatcherService, DroidDispatcherService>(true);
                IoC.Instance.Register<IDialogService, DroidDialogService>(true);
                IoC.Instance.Register<ILoadingService, DefaultLoadingService>(true);
                IoC.Instance.Register<LoadingViewModel>(true);
                IoC.Instance.Register<IPlatformService, DefaultPlatformService>(true);
                IoC.Instance.Register<IGeolocationService, DefaultGeolocationService>(true);
                IoC.Instance.Register<IPosixZoneService, DefaultPosixZoneService>(true);
                IoC.Instance.Register<ITargetsManager, TargetsManager>(true);
                IoC.Instance.Register<LegacyManager>(true);
                IoC.Instance.Register<WorkspaceDesignerViewModel>(true);
            }
            Workspace = IoC.Instance.Resolve<WorkspaceDesignerViewModel>();
        }

        public ControllerStandIn Controller { get; }

        public WorkspaceDesignerViewModel Workspace { get; }

        public MobileWorkspace Mobile => (MobileWorkspace)Workspace;

        /// <summary>The page that the app shows in its detail page.</summary>
        public static Xamarin.Forms.Page Shown => ((Xamarin.Forms.NavigationPage)((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail).CurrentPage;

        /// <summary>Connects the mobile workspace over the channel as the connection screen does: the node asked, then the workspace loaded.</summary>
        public ModbusReportSlaveResponse ConnectMobile(ICommChannel channel, string name, string node)
        {
            var asked = System.Threading.Tasks.Task.Run(() => Mobile.GetReportSlaveID(channel, name, null));
            Type(node, Applica.Resources.ApplicaStrings.DigitModbusNode);
            ModbusReportSlaveResponse response = asked.Result;
            Mobile.LoadWorkspaceModbus(channel, false, false, response);
            return response;
        }

        /// <summary>Connects the mobile workspace over Modbus TCP, logs in as the operator and waits until the workspace is monitored.</summary>
        public bool OpenMobile()
        {
            ConnectMobile(new CommChannelTcp("127.0.0.1", Controller.TcpPort), Guid.NewGuid().ToString(), "1");
            Choose("Operator");
            return SpinWait.SpinUntil(() => Mobile.FirstMonitoringCompleted, 20000);
        }

        /// <summary>Sets the parameter's value as a screen does; true once its watch holds it for the next write.</summary>
        public bool SetValue(ObvaVex.Commissioning.BusinessModels.Parameter parameter, string value)
        {
            Mobile.SetParameterValue(parameter, value);
            return SpinWait.SpinUntil(() => parameter.IsModified && parameter.Watch.Read(out ValueUnion? held) && held?.ToText(parameter.DataKind) == value, 10000);
        }

        /// <summary>Closes the mobile workspace and waits until it is disconnected.</summary>
        public void CloseMobile()
        {
            var closed = new ManualResetEventSlim();
            Mobile.Disconnected += (sender, e) => closed.Set();
            Mobile.Close();
            closed.Wait(10000);
        }

        /// <summary>Puts the NFC tag of a device of another project (Speed and Level in its data) at the phone, and its package (with the profiles, Operator when none is given) on the content stand-in.</summary>
        public string UseNfcTag(params string[] profiles)
        {
            Guid project = Guid.NewGuid();
            var model = new CommissioningInfo
            {
                Info = new ApplicationInfo { Guid = project, Version = "1.2.3" },
                Parameters = new[] { new ParameterInfo { Name = "Speed", DataKind = DataKind.INT }, new ParameterInfo { Name = "Level", DataKind = DataKind.INT } },
                Layouts = new[] { new CommissioningLayoutInfo { Type = CommissioningLayoutType.Variables, Crc = 0xCAFE, Size = 6, Parameters = new[] { new ParameterLayoutInfo { Name = "Speed" }, new ParameterLayoutInfo { Name = "Level", Offset = 4 } } } },
            };
            foreach (string profile in profiles.DefaultIfEmpty("Operator"))
                AddPackage(NfcTagImage.Oem, project, "1.2.3", NfcTagImage.MachineCode, model, profile);
            string tag = Path.Combine(root, "tag.bin");
            File.WriteAllBytes(tag, NfcTagImage.Tag(project, new byte[] { 0xD2, 0x04, 0x02, 0x5A, 0x07, 0x00 }));
            IoC.Instance.Resolve<BaseNFCManager>().SetNfcSource(new NFCFileSource(tag));
            return tag;
        }

        /// <summary>Connects the device: its workspace opens in the background.</summary>
        public void Connect()
        {
            legacy = IoC.Instance.Resolve<LegacyManager>();
            var channel = new CommChannelTcp("127.0.0.1", Controller.TcpPort);
            legacy.StartLegacyComm(null, channel, false, CancellationToken.None);
            legacy.StartLegacyComm(legacy.GetReportSlaveID(1), channel, false, CancellationToken.None);
            IoC.Instance.Resolve<ITargetsManager>().AddTarget(new RuntimeTarget("Boiler", new LegacyCommMaster(legacy, 1)));
        }

        /// <summary>Waits until the workspace is monitored, or given up.</summary>
        public bool Monitored()
        {
            SpinWait.SpinUntil(() => Workspace.FirstMonitoringCompleted || !legacy.Connected, 20000);
            return Workspace.FirstMonitoringCompleted;
        }

        /// <summary>Connects the device, logs in as the operator and waits until the workspace is monitored.</summary>
        public bool Open()
        {
            Connect();
            Choose("Operator");
            return Monitored();
        }

        /// <summary>The next dialog that asks the person something (not the progress of an operation), and that <paramref name="wanted"/> accepts when given.</summary>
        public AlertDialog Next(Func<AlertDialog, bool> wanted = null)
        {
            AlertDialog dialog = null;
            SpinWait.SpinUntil(() => (dialog = DeviceUser.WaitForDialog(100, shown => shown is AlertDialog asking && !(shown is ProgressDialog) && shown != answered && (wanted?.Invoke(asking) ?? true)) as AlertDialog) != null, 20000);
            return answered = dialog;
        }

        /// <summary>Picks the item of the next dialog.</summary>
        public void Choose(string item)
        {
            AlertDialog dialog = Next(asking => asking.Items?.Contains(item) == true); // not a message that an earlier scene left
            int index = dialog?.Items?.ToList().IndexOf(item) ?? -1;
            if (index < 0)
                throw new InvalidOperationException($"Not asked to choose {item}: {dialog?.Title} {dialog?.Message}");
            DeviceUser.Choose(dialog, index);
        }

        /// <summary>The next dialog that asks for a text, the one that shows <paramref name="message"/> when given.</summary>
        public AlertDialog NextInput(string message = null) => Next(asking => asking.FindViewById<EditText>(ObvaVex.Mobile.Resource.Id.entryDialogEditText) != null && (message == null || asking.Message == message)); // not an input that an earlier scene left

        /// <summary>Types the text in the next dialog, the one that shows <paramref name="message"/> when given, and confirms it.</summary>
        public void Type(string text, string message = null)
        {
            AlertDialog dialog = NextInput(message);
            DeviceUser.Type(dialog.FindViewById<EditText>(ObvaVex.Mobile.Resource.Id.entryDialogEditText), text);
            DeviceUser.Click(dialog, DialogButtonType.Positive);
        }

        /// <summary>Cancels the next dialog, the one that shows <paramref name="message"/> when given.</summary>
        public void Cancel(string message = null) => DeviceUser.Click(Next(asking => message == null || asking.Message == message), DialogButtonType.Negative); // not a toast that an earlier scene left

        /// <summary>Confirms the next dialog, the one that shows <paramref name="message"/> when given.</summary>
        public void Confirm(string message = null)
        {
            AlertDialog dialog = Next(asking => message == null || asking.Message == message); // not a message that an earlier scene left
            if (dialog == null)
                throw new InvalidOperationException($"Not shown: {message}");
            DeviceUser.Click(dialog, DialogButtonType.Positive);
        }

        /// <summary>Waits until the controller holds the value in the register.</summary>
        public ushort Register(ushort address, ushort expected)
        {
            SpinWait.SpinUntil(() => Controller.Memory.HoldingRegisters[address] == expected, 10000);
            return Controller.Memory.HoldingRegisters[address];
        }

        public void Dispose()
        {
            Workspace.Workspace.IsModified = false;
            IoC.Instance.Resolve<ITargetsManager>().ClearTargets();
            Controller.Dispose();
            content.Dispose();
            CommissioningConstants.ApplicationDataDir = null;
            Directory.Delete(root, true);
            ClearScreen();
            if (network != null)
            {
                Phone.Stop();
                ((Android.App.Job.JobScheduler)Application.Context.GetSystemService("jobscheduler")).CancelAll(); // no upload of this scene retries in the next
                Connectivity.Disconnect(network);
            }
        }

        // Takes off the screen what a scene left there (a toast still up or queued, another app such as the mail draft), so that the next one finds its own
        private static void ClearScreen()
        {
            RecordingDialogService.ClearToasts();
            for (Dialog left; (left = DeviceUser.WaitForDialog(0)) != null;)
                left.Dismiss();
            while (DeviceUser.WaitForActivity(0) != null)
                DeviceUser.Finish(Result.Canceled, null);
        }

        public static WorkspacePathsProvider Paths(string appFolder)
        {
            var paths = new WorkspacePathsProvider { AppFolder = appFolder };
            paths.SetProductPath(Oem, Project, "1.2", Machine);
            return paths;
        }

        private static string WriteController(string folder, string levelUnit)
        {
            Directory.CreateDirectory(folder);
            // Report Slave ID: 21 mandatory bytes, the standard section (serial 0xABCDEF) and the Applica section
            var applica = new byte[94];
            applica[0] = 94;
            applica[1] = 1;
            BigEndian(Project).CopyTo(applica, 3);
            new byte[] { 1, 2, 0, 0 }.CopyTo(applica, 19);
            BigEndian(Oem).CopyTo(applica, 23);
            Encoding.UTF8.GetBytes(Machine).CopyTo(applica, 39);
            string slaveId = ControllerSession.SlaveId + "0B00010000000000ABCDEF" + Convert.ToHexString(applica);
            File.WriteAllText(Path.Combine(folder, "map.ini"), $"[device]\nslave = 1\nslaveId = {slaveId}\nclock = {ControllerSession.Clock:s}\nsegment = 64\n" +
                "[coils]\n5 = 1\n10 = 0\n11 = 0\n12 = 1\n[holding]\n10 = 1234\n100 = 1500\n101 = 42\n102 = 1\n103 = 128\n104 = 26002\n105 = 24464\n106 = 1\n200 = 3\n203 = 0\n210 = 5\n213 = 1\n220 = 3\n");

            CommissioningInfo model = DataLogsTests.Model();
            model.Info = new ApplicationInfo { Guid = Project, Name = "Boiler", Version = "1.2" };
            model.Parameters = model.Parameters.Concat(new[]
            {
                Parameter("Pwd", DataKind.INT, Password, true), Parameter("Speed", DataKind.INT, Editable | Configurable, min: "0", max: "5000"),
                Parameter("Show", DataKind.BOOL, Editable), Parameter("Level", DataKind.INT, Editable, visibility: "Show", uom: levelUnit), Parameter("Mode", DataKind.INT, Editable), Parameter("Day", DataKind.DATE, Editable), Parameter("Delay", DataKind.TIME, Editable),
                Parameter("Al_1_Code", DataKind.INT, AlarmCode, true), Parameter("Al_1_Time", DataKind.TIMESTAMP, AlarmTime, true), Parameter("Al_1_Status", DataKind.INT, AlarmStatus, true),
                Parameter("Al_2_Code", DataKind.INT, AlarmCode, true), Parameter("Al_2_Time", DataKind.TIMESTAMP, AlarmTime, true), Parameter("Al_2_Status", DataKind.INT, AlarmStatus, true),
                Parameter("AlReset", DataKind.BOOL, AlarmReset), Parameter("AlWipe", DataKind.BOOL, WipeHistory),
                Parameter("YM", DataKind.INT, YearMonth), Parameter("DH", DataKind.INT, DayHour), Parameter("MS", DataKind.INT, MinSec),
                Parameter("Fan_Alarm", DataKind.BOOL, AlarmActive, true), Parameter("Fan_Code", DataKind.INT, AlarmActiveCode, true),
            }).ToArray();
            model.Layouts = model.Layouts.Append(new CommissioningLayoutInfo
            {
                Type = CommissioningLayoutType.Modbus,
                Name = "Modbus",
                Parameters = new[]
                {
                    Register("Pwd", 10), Register("Speed", 100), Coil("Show", 5), Register("Level", 101), Register("Mode", 102), Register("Day", 103, 2), Register("Delay", 105, 2),
                    Register("Al_1_Code", 200), Register("Al_1_Time", 201, 2), Register("Al_1_Status", 203), Register("Al_2_Code", 210), Register("Al_2_Time", 211, 2), Register("Al_2_Status", 213),
                    Coil("AlReset", 10), Coil("AlWipe", 11), Register("YM", 300), Register("DH", 301), Register("MS", 302), Coil("Fan_Alarm", 12), Register("Fan_Code", 220),
                },
            }).ToArray();
            var stc = ControllerSession.Datablock(1, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(model)));
            var tar = new MemoryStream();
            using (var writer = new TarWriter(tar, TarEntryFormat.Ustar, true))
                writer.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, "EN") { DataStream = new MemoryStream(Encoding.UTF8.GetBytes("{\"Values\":[{\"Name\":\"Speed\",\"Text\":\"Fan speed\"}]}")) });
            File.WriteAllBytes(Path.Combine(folder, "file11.bin"), stc.Concat(new byte[stc.Length % 2]).Concat(ControllerSession.Datablock(2, tar.ToArray())).ToArray());
            File.WriteAllBytes(Path.Combine(folder, "file1000.bin"), DataLogsTests.BuildImage((uint)(DateTime.UtcNow.AddDays(-1) - DateAndTime.MinValue).TotalSeconds));
            return folder;
        }

        /// <summary>Puts on the content stand-in the package of a product whose model the package holds, with a profile of all its parameters.</summary>
        public WorkspacePathsProvider AddPackage(Guid oem, Guid project, string version, string machine, CommissioningInfo model, string profile)
        {
            WorkspacePathsProvider paths = Package(Packages, oem, project, version, machine);
            Directory.CreateDirectory(paths.MemoryLayoutFolder);
            File.WriteAllText(Path.Combine(paths.MemoryLayoutFolder, "model.stc"), JsonConvert.SerializeObject(model));
            SecuredData<ProfileData>.Save(new ProfileData(profile) { Info = model.Info, Parameters = model.Parameters.Select(item => new ParameterData { Name = item.Name }).ToArray() },
                Path.Combine(paths.ProfilesFolder, profile + ".stprofile"), true);
            return paths;
        }

        private static WorkspacePathsProvider Package(string folder, Guid oem, Guid project, string version, string machine)
        {
            var paths = new WorkspacePathsProvider { AppFolder = folder };
            paths.SetProductPath(oem, project, version, machine);
            Directory.CreateDirectory(paths.VersionFolder);
            File.WriteAllText(paths.ManifestFilePath, "{\"PackageRevision\":\"1\",\"MachineCode\":\"" + machine + "\",\"PackageMeaningufulName\":\"Boiler package\"}");
            return paths;
        }

        private static string WritePackage(string folder)
        {
            WorkspacePathsProvider paths = Package(folder, Oem, Project, "1.2", Machine);
            var info = new ApplicationInfo { Guid = Project, Version = "1.2" };
            string[] all = { "Pwd", "Speed", "Show", "Level", "Mode", "Day", "Delay", "Al_1_Code", "Al_1_Time", "Al_1_Status", "Al_2_Code", "Al_2_Time", "Al_2_Status", "AlReset", "AlWipe", "YM", "DH", "MS", "Fan_Alarm", "Fan_Code" };
            SecuredData<ProfileData>.Save(new ProfileData("Operator") { Info = info, Parameters = all.Skip(1).Select(name => new ParameterData { Name = name, Tags = name == "Level" ? new[] { "Tank" } : name == "Speed" || name == "Mode" ? new[] { "Motor" } : new string[0] }).ToArray() },
                Path.Combine(paths.ProfilesFolder, "Operator.stprofile"), true);
            SecuredData<ProfileData>.Save(new ProfileData("Admin") { Info = info, Password = "Pwd", Parameters = all.Select(name => new ParameterData { Name = name }).ToArray() },
                Path.Combine(paths.ProfilesFolder, "Admin.stprofile"), true);
            new ConfigurationData { Name = "Factory", Type = ConfigurationType.Default, Info = info, Parameters = new[] { new ParameterData { Name = "Speed", Value = "1000" } } }
                .Save(Path.Combine(paths.ConfigurationsFolder, "Factory.stconfiguration"), true);
            WriteMultistateLabels(paths);
            WriteManuals(paths);
            return folder;
        }

        // What the package of a full download would hold in the categories that the designer does not ask for, and a clone the user saved
        private static void WriteLocalContent()
        {
            WorkspacePathsProvider paths = Paths(CommissioningConstants.CloudCacheDir);
            new ConfigurationData { Name = "Clone1", Type = ConfigurationType.Cloned, Info = new ApplicationInfo { Guid = Project, Version = "1.2" }, Parameters = new[] { new ParameterData { Name = "Speed", Value = "900" } } }
                .Save(Path.Combine(Paths(CommissioningConstants.PersonalDir).ConfigurationsFolder, "Clone1.stclone"), true);
            WriteMultistateLabels(paths);
            WriteManuals(paths);
            Directory.CreateDirectory(paths.UIDesktopFolder);
            File.WriteAllText(Path.Combine(paths.UIDesktopFolder, "index.htm"), "<html/>");
        }

        // The labels of the package's multistate parameter, Mode: English and the default ones
        private static void WriteMultistateLabels(WorkspacePathsProvider paths)
        {
            Directory.CreateDirectory(paths.MultistateFolder);
            File.WriteAllText(Path.Combine(paths.MultistateFolder, "vars.csv"), "modes,Mode\n");
            File.WriteAllText(Path.Combine(paths.MultistateFolder, "enums.csv"), "modes,0,1\n");
            File.WriteAllText(Path.Combine(paths.MultistateFolder, "descr_EN.csv"), "modes,Off,On\n");
            File.WriteAllText(Path.Combine(paths.MultistateFolder, "descr.csv"), "modes,0ff,0n\n");
        }

        // The manuals of the package: a PDF and an HTML one
        private static void WriteManuals(WorkspacePathsProvider paths)
        {
            Directory.CreateDirectory(Path.Combine(paths.DocumentsFolder, "help"));
            File.WriteAllText(Path.Combine(paths.DocumentsFolder, "Guide.pdf"), "%PDF-1.4");
            File.WriteAllText(Path.Combine(paths.DocumentsFolder, "help", "index.htm"), "<html/>");
        }

        private static ParameterInfo Parameter(string name, DataKind kind, uint attributes, bool readOnly = false, string min = null, string max = null, string visibility = null, string uom = null)
            => new ParameterInfo { Name = name, DataKind = kind, Attributes = attributes, ReadOnly = readOnly, Min = min, Max = max, Visibility = visibility, UomSymbol = uom };

        private static ParameterLayoutInfo Register(string name, uint address, int dimension = 1)
            => new ParameterLayoutInfo { Name = name, Kind = (int)ModbusKind.HoldingRegister, Offset = address, Dimension = dimension };

        private static ParameterLayoutInfo Coil(string name, uint address)
            => new ParameterLayoutInfo { Name = name, Kind = (int)ModbusKind.CoilStatus, Offset = address, Dimension = 1 };

        private static byte[] BigEndian(Guid id)
        {
            byte[] bytes = id.ToByteArray();
            Array.Reverse(bytes, 0, 4);
            Array.Reverse(bytes, 4, 2);
            Array.Reverse(bytes, 6, 2);
            return bytes;
        }
    }
}
