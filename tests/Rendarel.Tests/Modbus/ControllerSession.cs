/*
 * Test helper: a controller stand-in started on a folder made for the test (map.ini and a log
 * file of 20100 bytes, file 1000 and 1001), and the Modbus masters that the app opens on it over
 * TCP and over Bluetooth LE, as LegacyManager.Connect builds them.
 */
using System;
using System.IO;
using System.Linq;
using Controller;
using ObvaVex.Communication;
using ObvaVex.Modbus.Device;
using Rendarel.Modbus;

namespace Rendarel.Tests.Modbus
{
    public sealed class ControllerSession : IDisposable
    {
        // Slave 1, machine type 0x0102, firmware 1.05, hardware 0x0300, 125 registers a read
        public const string SlaveId = "01FF0102010503000000" + "7D07D000000101000A0000";
        public static readonly DateTime Clock = new DateTime(2030, 5, 6, 7, 8, 9);

        public ControllerSession()
        {
            Folder = Directory.CreateTempSubdirectory("controller").FullName;
            File.WriteAllText(Path.Combine(Folder, "map.ini"),
                $"[device]\nslave = 1\nslaveId = {SlaveId}\nclock = {Clock:s}\nsegment = 64\n[holding]\n100 = 4660\n");
            Log = Enumerable.Range(0, 20100).Select(i => (byte)(i * 7)).ToArray();
            File.WriteAllBytes(Path.Combine(Folder, "file1000.bin"), Log);
            Controller = new ControllerStandIn(Folder, 0, 0);
        }

        public string Folder { get; }

        public byte[] Log { get; }

        public ControllerStandIn Controller { get; }

        public ModbusMaster Tcp(out ICommChannel channel)
        {
            channel = new CommChannelTcp("127.0.0.1", Controller.TcpPort);
            channel.Connect();
            channel.SetReceiveTimeout(5000);
            return ModbusIpMaster.CreateIp(new ModbusChannelAdapter(channel));
        }

        public ModbusMaster Ble(out ICommChannel channel)
        {
            var config = new BLEConfig();
            var device = new Plugin.BluetoothLE.Device("Stand-in", "127.0.0.1", Controller.RtuPort, config.ServiceUuid, config.WriteUuid, config.NotifyUuid);
            channel = new CommChannelBluetoothLE(device, config);
            channel.Connect();
            return ModbusSerialMaster.CreateRtu(new ModbusChannelAdapter(channel));
        }

        public void Dispose()
        {
            Controller.Dispose();
            Directory.Delete(Folder, true);
        }
    }
}
