/*
 * The Modbus jobs against the controller stand-in: identify, clock, log file, monitoring, and
 * firmware update through the bootloader.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ObvaVex.Communication;
using Rendarel.Modbus;
using Xunit;

namespace Rendarel.Tests.Modbus
{
    public class ModbusTests : IClassFixture<ControllerSession>
    {
        private readonly ControllerSession session;

        public ModbusTests(ControllerSession session) => this.session = session;

        [Fact]
        public void IdentifiesTheDeviceOverTcpAndBle_AndAnUnreachablePortFails()
        {
            foreach (var master in new[] { session.Tcp(out var tcp), session.Ble(out var ble) })
            {
                var id = ModbusManager.ReportSlaveID(master, 1);
                Assert.Equal(21, id.ByteCount);
                Assert.Equal((0x0102, 0x0105, 0x0300), (id.Data.MachineType, id.Data.FWRelease, id.Data.HWCode));
                Assert.Null(ModbusManager.ReportSlaveID(master, 7));
                master.Dispose();
            }
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            var free = ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            Assert.NotEqual(Err.Success, new CommChannelTcp("127.0.0.1", free).Connect());
        }

        [Fact]
        public void ReadsTheClockAndTheLogAcrossFileNumbers()
        {
            var master = session.Ble(out _);
            var clock = ModbusManager.DeviceDateTime(master, 1);
            var time = DateTime.Parse(Encoding.ASCII.GetString(clock.MessageFrame, 3, clock.ByteCount), CultureInfo.InvariantCulture);
            Assert.InRange((time - ControllerSession.Clock).TotalSeconds, 0, 300);

            double done = 0;
            var log = ModbusManager.ReadFile(master, 1, 1000, 19901, 151, (progress, total) => done = progress / total);
            Assert.Equal(session.Log.Skip(19901).Take(151), log);
            Assert.True(done >= 1);
            Assert.Null(ModbusManager.ReadFile(master, 1, 1000, 20090, 100, null));
            master.Dispose();
        }

        [Fact]
        public void MonitoringFollowsRegisters_WritesReachThem_AndRestartLeavesOneLoop()
        {
            var master = session.Tcp(out _);
            var manager = new ModbusManager(master, 1, 2000, 125, 1, 1, 1968, 123, 256, false);
            var point = new ModbusPoint(ModbusKind.HoldingRegister, 100, 0, 1, false);
            var values = new BlockingCollection<byte[]>();
            point.ValueChanged += (s, e) => values.Add(e.Value);
            manager.AddPoint(point);
            manager.StartMonitoring();
            Assert.True(values.TryTake(out var first, 5000));
            Assert.Equal(new byte[] { 0x12, 0x34 }, first);

            session.Controller.Memory.HoldingRegisters[100] = 0x5678;
            Assert.True(values.TryTake(out var changed, 5000));
            Assert.Equal(new byte[] { 0x56, 0x78 }, changed);

            manager.StopMonitoring();
            Thread.Sleep(200); // StopMonitoring does not wait for the loop's last read
            point.UpdateValue(new byte[] { 0x0A, 0xBC }, DateTime.Now);
            manager.QueueWritePoint(point);
            manager.StartMonitoring();
            SpinWait.SpinUntil(() => session.Controller.Memory.HoldingRegisters[100] == 0x0ABC, 5000);
            Assert.Equal(0x0ABC, session.Controller.Memory.HoldingRegisters[100]);

            manager.StopMonitoring();
            manager.StartMonitoring();
            var threads = new ConcurrentDictionary<int, bool>();
            master.Transport.WriteExecuted += (s, e) => threads[Environment.CurrentManagedThreadId] = true;
            SpinWait.SpinUntil(() => !threads.IsEmpty, 5000);
            Thread.Sleep(500);
            manager.StopMonitoring();
            Assert.Single(threads);
            master.Dispose();
        }

        [Fact]
        public void FirmwareUpdateFlashesTheBootArea_AndAWrongCrcFails()
        {
            using var session = new ControllerSession();
            var image = Enumerable.Range(0, 300).Select(i => (byte)(i < 64 || i >= 128 ? i : 0xFF)).ToArray();
            ushort crc = 0xFFFF;
            foreach (var b in image)
                for (int bit = 0, x = crc ^ b; bit < 8 || (crc = (ushort)x) != crc; bit++)
                    x = (x & 1) != 0 ? (x >> 1) ^ 0xA001 : x >> 1;
            var archive = Directory.CreateTempSubdirectory("update").FullName;
            File.WriteAllBytes(Path.Combine(archive, "APP.bin"), image);
            var master = session.Ble(out _);
            foreach (var result in new[] { $"0x{crc:X4}", $"{crc ^ 1}" })
            {
                File.WriteAllText(Path.Combine(archive, "Header.ini"), "[INFO]\nMACHINE_TYPE=0x0101,0x0102\nHW_CODE=489\nNUM_AREA=1\n" +
                    $"[AREA1]\nNUMFILE=1\nAREAVAL=0x0002\nRELEASE=0x0100\nCRC_TYPE=0\nCRC_RESULT={result}\nSKIP_FF=1\nFILENAME1=app.bin\nOFFSET1=0x8000\n");
                var progress = 0;
                var manager = new BootLoaderManager(master);
                manager.Progress += (s, e) => progress = e.UploadedBytes;
                var outcome = manager.Start(archive, "update.zip");
                Assert.Equal(300, progress);
                Assert.Equal(image, session.Controller.Memory.Bootloader.Image(2));
                if (result.StartsWith("0x"))
                {
                    Assert.Equal(OperationResponse.Ok, outcome.Response);
                    Assert.False(session.Controller.Memory.Bootloader.InBootMode);
                }
                else
                    Assert.Equal((OperationResponse.FAILED, Resources.RendarelStrings.ErrorCRC), (outcome.Response, outcome.Message));
            }
            master.Dispose();
            Directory.Delete(archive, true);
        }
    }
}
