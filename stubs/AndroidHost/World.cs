/*
 * Stand-in host (the phone's part, not the app's): what lies around the stand-in phone, read from a
 * world folder at the start: the controllers in Bluetooth range and on the Wi-Fi network, the cloud
 * services, the displays and cpCO web servers on the network, the NFC tags at hand, and the phone's
 * own storage; and the person's commands that move a tag or the phone.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Acr.Settings;
using Android.App;
using Android.Content;
using Android.Locations;
using Android.Net;
using Android.Nfc;
using ArmillaCloud;
using Controller;
using ContentServer;
using CpcoWebController;
using Geocoder;
using LoopbackHttp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NfcTag;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Communication;
using ObvaVex.Utils;
using PgdxDisplay;
using Plugin.BluetoothLE;
using Tmds.MDns;

namespace AndroidHost
{
    /// <summary>
    /// Starts the stand-ins that a world folder holds (each part optional), points the app's settings
    /// at them, and carries the commands <c>tag NAME</c>, <c>tag off</c> and <c>position LAT LON</c>.
    /// </summary>
    internal sealed class World : IDisposable
    {
        #region Constants

        private const int Rssi = -60;

        #endregion

        #region Fields

        private readonly List<IDisposable> started = new List<IDisposable>();
        private readonly List<ServiceAnnouncement> announced = new List<ServiceAnnouncement>();
        private readonly Dictionary<string, Tag> tags = new Dictionary<string, Tag>();
        private Tag inField;

        #endregion

        #region Methods

        /// <summary>
        /// Reads <paramref name="folder"/>: the phone's storage is its <c>phone/</c>, the phone is on a Wi-Fi
        /// network named after it, and the stand-ins of what else it holds start; their addresses go into the
        /// app's settings file, whose other keys stay.
        /// </summary>
        public void Start(string folder)
        {
            folder = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folder));
            string phone = Path.Combine(folder, "phone");
            Android.OS.Environment.ExternalStoragePath = phone;
            // On the phone the app's data folder is the root of its storage (MainActivity sets the same)
            CommissioningConstants.ApplicationDataDir = Directory.CreateDirectory(phone).FullName;
            CrossSettings.Current = new FileSettings(Path.Combine(phone, "Acr.Settings.json"));
            Console.WriteLine($"phone storage: {phone}");

            var settings = new INIFile(File.Exists(WorkspacePathsProvider.RendareltionSettingsPath) ? WorkspacePathsProvider.RendareltionSettingsPath : null);
            var probes = new List<string>();
            foreach (string controller in Folders(folder, "controllers"))
                StartController(controller);
            string content = Path.Combine(folder, "content");
            if (Directory.Exists(content))
            {
                var server = Add(new ContentServerStandIn(content, Path.Combine(folder, "uploads"), 0));
                settings.Add("CONTENT", "BaseURL", server.BaseURL);
                probes.AddRange(PackageInfo(content, server.BaseURL));
                Console.WriteLine($"content: {server.BaseURL}");
            }
            if (Read(folder, "armilla.json", out string armilla))
            {
                var cloud = Add(new ArmillaCloudStandIn(0));
                JsonConvert.PopulateObject(armilla, cloud);
                cloud.Users.Where(user => string.IsNullOrEmpty(user.Tenant)).ToList().ForEach(user => user.Tenant = cloud.Tenant);
                settings.Add("ARMILLA", "BaseURL", cloud.BaseUrl);
                Console.WriteLine($"armilla: {cloud.BaseUrl}, tenant {cloud.Tenant}");
            }
            if (Read(folder, "geocoder.json", out string places))
            {
                var geocoder = Add(new GeocoderStandIn(0));
                JsonConvert.PopulateObject(places, geocoder);
                settings.Add("GEOCODING", "BaseURL", geocoder.BaseUrl);
                probes.Add(geocoder.BaseUrl + "/search");
                Console.WriteLine($"geocoder: {geocoder.BaseUrl}");
            }
            foreach (string file in Files(folder, "pgdx", "*.json"))
                Announce("_pgdx._tcp", file, Add(new PgdxDisplayStandIn(0)));
            foreach (string file in Files(folder, "cpco", "*.json"))
                Announce("_cpcoweb._tcp", file, Add(new CpcoWebStandIn(0)));
            foreach (string file in Files(folder, "tags", "*.bin"))
            {
                string name = Path.GetFileNameWithoutExtension(file);
                byte[] uid = new byte[] { 0x04 }.Concat(SHA256.HashData(Encoding.UTF8.GetBytes(name)).Take(6)).ToArray(); // an NXP UID made from the name
                tags[name] = new NtagI2CPlusTag(uid, File.ReadAllBytes(file).Take(NtagI2CPlusTag.UserMemorySize).ToArray());
                Console.WriteLine($"tag: {name}");
            }

            if (probes.Count > 0)
                settings.Add("CONNECTIVITY", "ProbeURLs", string.Join(",", probes));
            settings.Save(WorkspacePathsProvider.RendareltionSettingsPath);
            string network = "\"" + Path.GetFileName(folder) + "\"";
            ((ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService)).Connect(ConnectivityType.Wifi, network);
            Console.WriteLine($"wifi: {network}");
        }

        /// <summary>
        /// Carries the command in <paramref name="words"/> when it is one of the world's; false when it is not.
        /// </summary>
        public bool Carry(string[] words)
        {
            switch (words[0])
            {
                case "tag" when words.Length > 1:
                    if (inField != null)
                        inField.InField = false;
                    inField = null;
                    if (words[1] == "off")
                        return true;
                    if (!tags.TryGetValue(words[1], out inField))
                        throw new ArgumentException($"No tag {words[1]} in the world");
                    bool read = NfcAdapter.GetDefaultAdapter(Application.Context).Discover(inField);
                    Console.WriteLine(read ? $"tag {words[1]} in the field" : $"tag {words[1]} in the field, no reader took it");
                    return true;
                case "position" when words.Length > 2:
                    var locations = (LocationManager)Application.Context.GetSystemService(Context.LocationService);
                    double latitude = double.Parse(words[1], CultureInfo.InvariantCulture), longitude = double.Parse(words[2], CultureInfo.InvariantCulture);
                    locations.SetPosition(latitude, longitude);
                    Console.WriteLine($"phone at {latitude.ToString(CultureInfo.InvariantCulture)}, {longitude.ToString(CultureInfo.InvariantCulture)}");
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Takes the announcements off the network and stops the stand-ins.
        /// </summary>
        public void Dispose()
        {
            announced.ForEach(LocalNetwork.Withdraw);
            announced.Clear();
            started.ForEach(server => server.Dispose());
            started.Clear();
        }

        /// <summary>
        /// A controller stand-in on the folder, in Bluetooth range and on the network under the folder's name; its
        /// peripheral's Device Information Service and password hold map.ini's [ble] values, or plain ones.
        /// </summary>
        private void StartController(string folder)
        {
            string name = Path.GetFileName(folder);
            var controller = Add(new ControllerStandIn(folder, 0, 0));
            var config = new BLEConfig();
            var peripheral = new Peripheral(name, "127.0.0.1", controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            var ble = new INIFile(Path.Combine(folder, "map.ini"));
            var information = new Guid("0000180A-0000-1000-8000-00805F9B34FB"); // the Device Information Service: manufacturer, model, serial, hardware, firmware
            foreach (var (id, key, value) in new[] { (0x2A29, "manufacturer", "Stand-in"), (0x2A24, "model", name), (0x2A25, "serial", "1"), (0x2A27, "hardware", "1.0"), (0x2A26, "firmware", "1.0") })
                peripheral.AddCharacteristic(information, new Guid($"0000{id:X4}-0000-1000-8000-00805F9B34FB"), Encoding.UTF8.GetBytes(ble.GetField("ble", key, value)));
            peripheral.AddCharacteristic(config.ServiceUuid, config.PasswordUuid, Encoding.UTF8.GetBytes(ble.GetField("ble", "password", "00000000")));
            ((Adapter)CrossBleAdapter.Current).AddPeripheral(peripheral, Rssi);
            Announce("_modbus._tcp", name, controller.TcpPort, new string[0]);
            Console.WriteLine($"controller {name}: Modbus TCP 127.0.0.1:{controller.TcpPort}, Bluetooth {name} (RTU 127.0.0.1:{controller.RtuPort})");
        }

        /// <summary>
        /// Fills <paramref name="server"/> from the JSON <paramref name="file"/> and announces it as
        /// <paramref name="type"/> under the file's name, with the file's <c>Txt</c> records.
        /// </summary>
        private void Announce(string type, string file, LoopbackServer server)
        {
            string json = File.ReadAllText(file);
            JsonConvert.PopulateObject(json, server);
            string name = Path.GetFileNameWithoutExtension(file);
            Announce(type, name, server.Url.Port, JObject.Parse(json)["Txt"]?.ToObject<string[]>() ?? new string[0]);
            Console.WriteLine($"{type} {name}: {server.Url.Authority}");
        }

        private void Announce(string type, string name, int port, string[] txt)
        {
            var announcement = new ServiceAnnouncement { Instance = name, Type = type, Hostname = name, Addresses = { IPAddress.Loopback }, Port = (ushort)port, Txt = txt.ToList() };
            announced.Add(announcement);
            LocalNetwork.Announce(announcement);
        }

        private T Add<T>(T server) where T : IDisposable
        {
            started.Add(server);
            return server;
        }

        /// <summary>
        /// The address of the first package's manifest on the content stand-in (one of no environment
        /// folder, <c>oem/product/version/manifest.json</c>): it answers while the stand-in runs.
        /// </summary>
        private static IEnumerable<string> PackageInfo(string content, string baseUrl) =>
            Directory.GetFiles(content, "manifest.json", SearchOption.AllDirectories)
                .Select(file => Path.GetRelativePath(content, Path.GetDirectoryName(file)).Split(Path.DirectorySeparatorChar))
                .Where(path => path.Length == 3).Take(1)
                .Select(path => $"{baseUrl}/packages/{string.Join("/", path.Select(System.Uri.EscapeDataString))}/info");

        private static bool Read(string folder, string name, out string text)
        {
            string path = Path.Combine(folder, name);
            text = File.Exists(path) ? File.ReadAllText(path) : null;
            return text != null;
        }

        private static IEnumerable<string> Folders(string folder, string name) =>
            Directory.Exists(Path.Combine(folder, name)) ? Directory.GetDirectories(Path.Combine(folder, name)).OrderBy(path => path) : Enumerable.Empty<string>();

        private static IEnumerable<string> Files(string folder, string name, string pattern) =>
            Directory.Exists(Path.Combine(folder, name)) ? Directory.GetFiles(Path.Combine(folder, name), pattern).OrderBy(path => path) : Enumerable.Empty<string>();

        #endregion
    }
}
