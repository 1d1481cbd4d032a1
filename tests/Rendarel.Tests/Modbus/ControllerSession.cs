/*
 * Test helper: a controller stand-in started on a folder made for the test (map.ini, a log of
 * 20100 bytes in files 1000 and 1001, and file 11 with a commissioning datablock and a language
 * datablock), and the channels that the app opens to it over TCP and over Bluetooth LE.
 */
using System;
using System.Formats.Tar;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Controller;
using Newtonsoft.Json;
using ObvaVex.Communication;
using ObvaVex.Targeting;
using ObvaVex.Utils;

namespace Rendarel.Tests.Modbus
{
    public sealed class ControllerSession : IDisposable
    {
        // Slave 1, machine type 0x0102, firmware 1.05, hardware 0x0300, 125 registers a read
        public const string SlaveId = "01FF0102010503000000" + "7D07D000000101000A0000";
        public static readonly DateTime Clock = new DateTime(2030, 5, 6, 7, 8, 9);
        public static readonly Guid Project = Guid.NewGuid();

        public ControllerSession()
        {
            Folder = Directory.CreateTempSubdirectory("controller").FullName;
            File.WriteAllText(Path.Combine(Folder, "map.ini"),
                $"[device]\nslave = 1\nslaveId = {SlaveId}\nclock = {Clock:s}\nsegment = 64\n[holding]\n100 = 4660\n");
            Log = Enumerable.Range(0, 20100).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(Path.Combine(Folder, "file1000.bin"), Log);
            var stc = Datablock(1, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new CommissioningInfo { Info = { Guid = Project, Name = "Demo", Version = "1.2" } })));
            var tar = new MemoryStream();
            using (var writer = new TarWriter(tar, TarEntryFormat.Ustar, true))
                writer.WriteEntry(new UstarTarEntry(TarEntryType.RegularFile, "en.json") { DataStream = new MemoryStream(Encoding.UTF8.GetBytes("{\"Values\":[{\"Name\":\"P1\",\"Text\":\"Pressure\"}]}")) });
            File.WriteAllBytes(Path.Combine(Folder, "file11.bin"), stc.Concat(new byte[stc.Length % 2]).Concat(Datablock(2, tar.ToArray())).ToArray());
            Controller = new ControllerStandIn(Folder, 0, 0);
        }

        public string Folder { get; }

        public byte[] Log { get; }

        public ControllerStandIn Controller { get; }

        public ICommChannel Tcp() => new CommChannelTcp("127.0.0.1", Controller.TcpPort);

        public ICommChannel Ble()
        {
            var config = new BLEConfig();
            var device = new Plugin.BluetoothLE.Peripheral("Stand-in", "127.0.0.1", Controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            return new CommChannelBluetoothLE(device, config);
        }

        public void Dispose()
        {
            Controller.Dispose();
            Directory.Delete(Folder, true);
        }

        // A datablock as the device holds it: the 40-byte CompressionHeader, then the gzip stream
        internal static byte[] Datablock(ushort type, byte[] content)
        {
            var gzip = new MemoryStream();
            using (var zip = new GZipStream(gzip, CompressionLevel.Optimal, true))
                zip.Write(content);
            var payload = gzip.ToArray();
            var header = new byte[40];
            Project.ToByteArray().CopyTo(header, 0);
            BigEndianBytesConverter.Instance.GetBytes(type).CopyTo(header, 16);
            BigEndianBytesConverter.Instance.GetBytes(new Crc16().ComputeChecksum(payload, 0xFFFF)).CopyTo(header, 18);
            BigEndianBytesConverter.Instance.GetBytes((uint)payload.Length).CopyTo(header, 20);
            return header.Concat(payload).ToArray();
        }
    }
}
