/*
 * The Modbus jobs through LegacyManager, as the workspace calls it, against the controller
 * stand-in: connect and identify, clock, commissioning info and language pack, log, monitoring
 * with ModbusWatch, and firmware update through the bootloader.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.WebServices.Models;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using Rendarel.Legacy;
using Rendarel.Modbus;
using Xunit;

namespace Rendarel.Tests.Modbus
{
    /// <summary>
    /// Runs the Modbus jobs of LegacyManager against the ControllerStandIn that ControllerSession
    /// starts on its test folder. Each test opens a TCP or Bluetooth LE channel through Start, then
    /// drives identification, clock, log, file reads, register monitoring through ModbusWatch, or a
    /// bootloader update. It then checks the result against the session's files or the controller's
    /// Memory. The class fixture shares one session among the tests, so tests that change the
    /// identification report or flash firmware build their own session with using. The IoC
    /// collection keeps these tests from running in parallel with other tests of that collection.
    /// </summary>
    [Collection("IoC")]
    public class ModbusTests : IClassFixture<ControllerSession>
    {
        /// <summary>
        /// Created by xUnit before the first test of the class and disposed after the last, so the
        /// holding registers written here carry over between tests.
        /// </summary>
        private readonly ControllerSession session;

        public ModbusTests(ControllerSession session) => this.session = session;

        /// <summary>
        /// Passes no earlier identification report (null) and fails the test unless StartLegacyComm
        /// returns Err.Success, so every caller starts from a connected master.
        /// </summary>
        private LegacyManager Start(ICommChannel channel)
        {
            var legacy = new LegacyManager();
            Assert.Equal(Err.Success, legacy.StartLegacyComm(null, channel, false, CancellationToken.None));
            return legacy;
        }

        [Fact]
        public void ConnectsOverTcpAndBle_IdentifiesTheDevice_AndAnUnreachablePortFails()
        {
            // Both channels go through the same checks; the BLE one reaches the controller's
            // RtuPort through the peripheral built in ControllerSession.Ble.
            foreach (var channel in new[] { session.Tcp(), session.Ble() })
            {
                var legacy = Start(channel);
                var id = legacy.GetReportSlaveID(1);
                // Machine type, firmware release and hardware code must match the slaveId that the
                // session writes to map.ini.
                Assert.Equal((0x0102, 0x0105, 0x0300), (id.Data.MachineType, id.Data.FWRelease, id.Data.HWCode));
                // The session configures slave 1 only, so a report request to slave 7 yields null.
                Assert.Null(legacy.GetReportSlaveID(7));
                var master = legacy.ModbusMaster;
                // Starting again with the report already in hand must keep the same master,
                // channel and report rather than build new ones.
                Assert.Equal(Err.Success, legacy.StartLegacyComm(id, channel, false, CancellationToken.None));
                Assert.Same(master, legacy.ModbusMaster);
                Assert.Same(channel, legacy.Master.Channel);
                Assert.Same(id, legacy.SlaveIDResponse);
                Assert.False(legacy.IsInBootMode);
                legacy.Disconnect(null);
            }
            // Binding port 0 lets the OS pick a free port, and stopping the listener frees it
            // again, so nothing answers there when the connection is tried.
            var port = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            port.Start();
            var free = ((System.Net.IPEndPoint)port.LocalEndpoint).Port;
            port.Stop();
            Assert.NotEqual(Err.Success, new LegacyManager().StartLegacyComm(null, new CommChannelTcp("127.0.0.1", free), false, CancellationToken.None));
        }

        [Fact]
        public void AReportWithAnEmptyOptionalSectionIsStillParsed()
        {
            // A session of its own, since changing Memory.SlaveId on the shared fixture would
            // alter the report for every later test.
            using var session = new ControllerSession();
            // The mandatory part, the standard section, then a section of type 1 whose length byte is 0
            session.Controller.Memory.SlaveId = session.Controller.Memory.SlaveId.Concat(new byte[11]).Concat(new byte[] { 0, 1, 1, 0 }).ToArray();
            // The report is fetched in a task with a 5 s limit, so a parser that stalls on the
            // zero-length section fails the test instead of hanging it.
            var legacy = Start(session.Tcp());
            var report = System.Threading.Tasks.Task.Run(() => legacy.GetReportSlaveID(1));
            Assert.True(report.Wait(5000));
            // The section with a length byte of 0 still counts as exactly one optional section.
            Assert.Single(report.Result.Data.OptionalSections);
            legacy.Disconnect(null);
        }

        [Fact]
        public void ReadsTheClockAndTheLog()
        {
            var legacy = Start(session.Ble());
            var clock = legacy.GetDeviceDateTime(1);
            // The reply frame carries the clock as ASCII text from byte 3, ByteCount bytes long,
            // parsed with the invariant culture.
            var time = DateTime.Parse(Encoding.ASCII.GetString(clock.MessageFrame, 3, clock.ByteCount), CultureInfo.InvariantCulture);
            // The read time must be no earlier than the Clock written to map.ini and at most 300 s
            // later.
            Assert.InRange((time - ControllerSession.Clock).TotalSeconds, 0, 300);

            // Reading 151 bytes at 19901 covers bytes 19901 to 20051, within the 20100-byte log in
            // file1000.bin.
            Assert.Equal(session.Log.Skip(19901).Take(151), legacy.ReadLog(151, 19901, 1));
            // 100 bytes at 20090 would run to byte 20189, past the end at 20100, so the read
            // returns null rather than a short result.
            Assert.Null(legacy.ReadLog(100, 20090, 1));
            legacy.Disconnect(null);
        }

        [Fact]
        public void ReadsTheCommissioningInfoAndTheLanguagePack_ThenFromTheCache()
        {
            // Resets the shared container, registers only the platform service and points the app
            // data folder at a fresh temp folder, so the file cache starts empty.
            IoC.Reset();
            IoC.Instance.Register<IPlatformService, DefaultPlatformService>(true);
            CommissioningConstants.ApplicationDataDir = Directory.CreateTempSubdirectory("app").FullName;
            var legacy = Start(session.Tcp());
            var operation = new LoadingOperation();
            // The first pass reads both datablocks of file 11 from the device; the second must
            // give the same data, and after each pass the cache folder must hold exactly two
            // files.
            for (var pass = 0; pass < 2; pass++)
            {
                // A null return means no error message.
                Assert.Null(legacy.GetCommissioningInfo(out var info, 1, operation));
                Assert.Equal((ControllerSession.Project, "Demo", "1.2"), (info.Info.Guid, info.Info.Name, info.Info.Version));
                Assert.Null(legacy.GetLanguageData(out var languages, 1, operation));
                // The language pack is the tar in datablock type 2; its en.json entry becomes the
                // first language with its one value.
                Assert.Equal(("en.json", "P1", "Pressure"), (languages[0].Name, languages[0].Values[0].Name, languages[0].Values[0].Text));
                Assert.Equal(2, Directory.GetFiles(Path.Combine(CommissioningConstants.ApplicationDataDir, "Rendareltion", "FileCache")).Length);
            }
            legacy.Disconnect(null);
            // After Disconnect the read returns the device-read error and a null info, even though
            // the cache folder still holds the files.
            Assert.Equal(Resources.RendarelStrings.UnableToRetrieveFileFromDevice, legacy.GetCommissioningInfo(out var none, 1));
            Assert.Null(none);
            Directory.Delete(CommissioningConstants.ApplicationDataDir, true);
            // Clears the setting so later tests do not use the deleted folder.
            CommissioningConstants.ApplicationDataDir = null;
        }

        [Fact]
        public void WatchFollowsTheRegister_ItsTextReachesIt_AndRestartLeavesOneLoop()
        {
            var legacy = Start(session.Tcp());
            legacy.Load(new ModbusCommandsInfo { ReadCoils = 2000, ReadHoldingRegisters = 125, WriteSingleCoil = 1, WriteSingleRegister = 1, WriteMultipleCoils = 1968, WriteMultipleRegisters = 123 }, 1, false);
            // P1 maps to holding register 100, which map.ini sets to 4660, and accepts only 0 to
            // 5000; IsMonitored puts it in the polling.
            var watch = new ModbusWatch(legacy.ModbusManager, new ParameterInfo { Name = "P1", DataKind = DataKind.INT, Min = "0", Max = "5000" },
                new ParameterLayoutInfo { Name = "P1", Kind = (int)ModbusKind.HoldingRegister, Offset = 100, Dimension = 1 }, ModbusParameterPriority.Normal) { IsMonitored = true };
            var values = new BlockingCollection<string>();
            // Each ValueChanged pushes the current text into a blocking queue, so the test can
            // wait up to 5 s for each polled value.
            watch.ValueChanged += (s, e) => values.Add(watch.TextValue);
            legacy.ModbusManager.StartMonitoring();
            Assert.True(values.TryTake(out var first, 5000));
            Assert.Equal("4660", first);
            // A change made straight in the controller's memory must show up at a later poll.
            session.Controller.Memory.HoldingRegisters[100] = 1234;
            Assert.True(values.TryTake(out var changed, 5000));
            Assert.Equal("1234", changed);

            watch.TextValue = "6000"; // over Max: refused
            Assert.Equal("1234", watch.TextValue);
            // A value in range must reach register 100 through the monitoring loop; the spin waits
            // up to 10 s for it.
            watch.TextValue = "2748";
            SpinWait.SpinUntil(() => session.Controller.Memory.HoldingRegisters[100] == 2748, 10000);
            Assert.Equal(2748, session.Controller.Memory.HoldingRegisters[100]);

            // Stop then start must leave one polling loop only: each transport write records its
            // thread id, and after 500 ms of writes exactly one id may be recorded.
            legacy.ModbusManager.StopMonitoring();
            legacy.ModbusManager.StartMonitoring();
            var threads = new ConcurrentDictionary<int, bool>();
            legacy.ModbusMaster.Transport.WriteExecuted += (s, e) => threads[Environment.CurrentManagedThreadId] = true;
            SpinWait.SpinUntil(() => !threads.IsEmpty, 10000);
            Thread.Sleep(500);
            legacy.Disconnect(null);
            Assert.Single(threads);
        }

        [Fact]
        public void AValueTypedTwiceBeforeTheWrites_IsWrittenOnce_AndTheNextRegisterGetsItsOwn()
        {
            var legacy = Start(session.Tcp());
            legacy.Load(new ModbusCommandsInfo { ReadHoldingRegisters = 125, WriteMultipleRegisters = 123 }, 1, false);
            // Builds an INT watch on one holding register, without IsMonitored, for slave 1 with
            // the limits just loaded.
            ModbusWatch Watch(uint offset) => new ModbusWatch(legacy.ModbusManager, new ParameterInfo { Name = "P", DataKind = DataKind.INT, Min = "0", Max = "5000" },
                new ParameterLayoutInfo { Name = "P", Kind = (int)ModbusKind.HoldingRegister, Offset = offset, Dimension = 1 }, ModbusParameterPriority.Normal);
            var first = Watch(200);
            var next = Watch(201);
            // Both values for register 200 are set before monitoring starts; register 200 must end
            // at the later one, 2, and register 201 must get its own 3.
            first.TextValue = "1";
            first.TextValue = "2";
            next.TextValue = "3";
            legacy.ModbusManager.StartMonitoring();
            // Waits up to 10 s until the value for register 201 arrives.
            SpinWait.SpinUntil(() => session.Controller.Memory.HoldingRegisters[201] != 0, 10000);
            legacy.Disconnect(null);
            Assert.Equal((2, 3), (session.Controller.Memory.HoldingRegisters[200], session.Controller.Memory.HoldingRegisters[201]));
        }

        [Fact]
        public void AReadThatTheControllerRefuses_IsNotAValue()
        {
            var legacy = Start(session.Tcp());
            legacy.Load(new ModbusCommandsInfo { ReadHoldingRegisters = 125 }, 1, false);
            // A DINT spans two registers, so at offset 65535 the second would be register 65536,
            // beyond the 16-bit address range; the read must then return false.
            var refused = new ModbusWatch(legacy.ModbusManager, new ParameterInfo { Name = "P", DataKind = DataKind.DINT },
                new ParameterLayoutInfo { Name = "P", Kind = (int)ModbusKind.HoldingRegister, Offset = 65535, Dimension = 2 }, ModbusParameterPriority.Normal);
            Assert.False(refused.Read(out _));
            legacy.Disconnect(null);
        }

        [Fact]
        public void FirmwareUpdateFlashesTwoAreas_AndAWrongCrcFails()
        {
            // A session of its own, since the update rewrites the controller's bootloader images.
            using var session = new ControllerSession();
            // 300 bytes equal to their index except bytes 64 to 127, which are 0xFF, so a run of
            // 0xFF sits inside area 1, which has SKIP_FF=1.
            var image = Enumerable.Range(0, 300).Select(i => (byte)(i < 64 || i >= 128 ? i : 0xFF)).ToArray();
            var boot = Enumerable.Range(0, 100).Select(i => (byte)~i).ToArray();
            // Both CRCs are CRC16 with seed 0xFFFF over the whole file.
            var crc = new ObvaVex.Utils.Crc16().ComputeChecksum(image, 0xFFFF);
            var archive = Directory.CreateTempSubdirectory("update").FullName;
            File.WriteAllBytes(Path.Combine(archive, "APP.bin"), image);
            File.WriteAllBytes(Path.Combine(archive, "boot.bin"), boot);
            var legacy = Start(session.Ble());
            // The first pass gives the right CRC in hex; the second gives it in decimal with its
            // low bit flipped, so both number formats are read and the second must fail the check.
            foreach (var result in new[] { $"0x{crc:X4}", $"{crc ^ 1}" })
            {
                // Area 1 (AREAVAL 2) places the image at 0x8000 and area 2 (AREAVAL 3) places
                // boot.bin at 0 with its correct CRC in decimal.
                File.WriteAllText(Path.Combine(archive, "Header.ini"), "[INFO]\nMACHINE_TYPE=0x0101,0x0102\nHW_CODE=489\nNUM_AREA=2\n" +
                    $"[AREA1]\nNUMFILE=1\nAREAVAL=0x0002\nRELEASE=0x0100\nCRC_TYPE=2\nCRC_RESULT={result}\nSKIP_FF=1\nFILENAME1=app.bin\nOFFSET1=0x8000\n" +
                    $"[AREA2]\nNUMFILE=1\nAREAVAL=0x0003\nRELEASE=0x0100\nCRC_TYPE=3\nCRC_RESULT={new ObvaVex.Utils.Crc16().ComputeChecksum(boot, 0xFFFF)}\nFILENAME1=boot.bin\nOFFSET1=0\n");
                var progress = 0;
                var manager = new BootLoaderManager(legacy.ModbusMaster);
                manager.Progress += (s, e) => progress = e.UploadedBytes;
                var outcome = manager.Start(archive, "update.zip");
                // The last Progress event must carry 100, the size of boot.bin.
                Assert.Equal(100, progress);
                // Both areas are flashed in each pass, including the pass whose CRC check then
                // fails.
                Assert.Equal(image, session.Controller.Memory.Bootloader.Image(2));
                Assert.Equal(boot, session.Controller.Memory.Bootloader.Image(3));
                if (result.StartsWith("0x"))
                {
                    Assert.Equal(OperationResponse.Ok, outcome.Response);
                    // A good update must leave the controller out of boot mode.
                    Assert.False(session.Controller.Memory.Bootloader.InBootMode);
                }
                else
                    Assert.Equal((OperationResponse.FAILED, Resources.RendarelStrings.ErrorCRC), (outcome.Response, outcome.Message));
            }
            legacy.Disconnect(null);
            Directory.Delete(archive, true);
        }
    }
}
