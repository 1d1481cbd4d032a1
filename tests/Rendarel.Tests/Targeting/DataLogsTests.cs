/*
 * Builds a byte image of device log memory, hands it to DeviceLogs through a ReadLogData delegate
 * and checks the decoded samples, an incremental update, error reporting, CSV and JSON export and
 * the files queued for the cloud upload. BuildImage frames the generic header and each log header
 * with its own CRC16, and Model supplies layouts whose ids 1 and 2 match the ids written in those
 * headers. Retrieve registers the POSIX zone service in the global IoC container, so the class
 * sits in the "IoC" collection. Further tests cover POSIX zone strings and the creation of the log
 * folders under HOME.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CsvHelper;
using Newtonsoft.Json.Linq;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Services;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Targeting.DataLogs;
using ObvaVex.Targeting.DataLogs.Utils;
using ObvaVex.Utils;
using Xunit;

namespace Rendarel.Tests.Targeting
{
    [Collection("IoC")]
    public class DataLogsTests
    {
        /// <summary>
        /// A fixed uint base time makes the expected timestamps exact: the periodic samples fall at
        /// Start, Start + 60 and Start + 120.
        /// </summary>
        private const uint Start = 1700000000;

        // Log memory: generic header, a periodic log (REAL x0.1 as INT16 + UINT, 4 samples of which
        // 3 written, the third with the device off) and an event log (a BOOL at bit 1, 2 samples).
        internal static byte[] BuildImage(uint start = Start)
        {
            // Generic header: byte 1, ushort 16, ushort 2 and 9 zero bytes make 14 bytes, plus 2
            // CRC bytes gives 16, so the periodic log header starts at offset 16.
            var image = new List<byte>();
            image.AddRange(WithCrc(new byte[] { 1 }.Concat(BitConverter.GetBytes((ushort)16)).Concat(BitConverter.GetBytes((ushort)2)).Concat(new byte[9])));
            // Periodic header: 30 fixed bytes, 12 periodic bytes (the 60-second step, the first
            // and the last sample time) and the CRC give the 44 passed as length; count 4 and
            // sample length 4 fit an INT16 plus a UINT.
            image.AddRange(LogHeader(0, 44, 1, 4, 4, 3, 2, BitConverter.GetBytes(60u).Concat(BitConverter.GetBytes(start)).Concat(BitConverter.GetBytes(start + 120))));
            // Sample bit mask: bits 0 and 1 set and bit 2 clear, so the third sample is the
            // device-off one whose values come back null.
            image.Add(0b011);
            // Raw Temp values 215 and -30 become 21.5 and -3 through the layout's Factor 0.1; the
            // two zero pairs fill the unwritten slots up to count 4.
            foreach (var (temp, count) in new[] { (215, 7), (-30, 8), (0, 0), (0, 0) })
                image.AddRange(BitConverter.GetBytes((short)temp).Concat(BitConverter.GetBytes((ushort)count)));
            // The event header has no periodic part, so 30 bytes plus the CRC make its length 32;
            // it holds 2 one-byte samples.
            image.AddRange(LogHeader(1, 32, 2, 2, 1, 2, 1, new byte[0]));
            // Event samples carry their own timestamps, start + 5 and start + 9, instead of a
            // fixed step.
            image.AddRange(BitConverter.GetBytes(start + 5).Concat(BitConverter.GetBytes(start + 9)));
            // Alarm reads Bit 1: 0x02 has that bit set and reads true, 0x00 reads false.
            image.AddRange(new byte[] { 0x02, 0x00 });
            return image.ToArray();
        }

        /// <summary>
        /// Byte layout: 8-byte device UUID at 0–7, kind at 8, a constant 1 at 9, length at 10–11,
        /// id at 12–13, the four uints from 14 on, then any periodic bytes, all covered by one
        /// trailing CRC.
        /// </summary>
        private static IEnumerable<byte> LogHeader(byte kind, ushort length, ushort id, uint count, uint sampleLength, uint current, uint last, IEnumerable<byte> periodic)
            => WithCrc(BitConverter.GetBytes(0x1122334455667788UL).Concat(new byte[] { kind, 1 }).Concat(BitConverter.GetBytes(length))
                .Concat(BitConverter.GetBytes(id)).Concat(new[] { count, sampleLength, current, last }.SelectMany(BitConverter.GetBytes)).Concat(periodic));

        /// <summary>
        /// Appends the CRC16 of exactly these bytes, so each header can be checked on its own.
        /// </summary>
        private static byte[] WithCrc(IEnumerable<byte> data)
        {
            var bytes = data.ToArray();
            return bytes.Concat(new Crc16().ComputeChecksumBytes(bytes, 0)).ToArray();
        }

        /// <summary>
        /// The layout ids and parameter names tie this model to BuildImage; Count's Offset 2 places
        /// it right after Temp's 2-byte INT16 inside each 4-byte sample.
        /// </summary>
        internal static CommissioningInfo Model() => new CommissioningInfo
        {
            Info = new ApplicationInfo { Guid = Guid.NewGuid(), Version = "1.2", Crc = 77 },
            Parameters = new[] { new ParameterInfo { Name = "Temp", DataKind = DataKind.REAL }, new ParameterInfo { Name = "Count", DataKind = DataKind.UINT }, new ParameterInfo { Name = "Alarm", DataKind = DataKind.BOOL } },
            Layouts = new[]
            {
                new CommissioningLayoutInfo { Type = CommissioningLayoutType.Log, Id = 1, Name = "Hourly", Parameters = new[] { new ParameterLayoutInfo { Name = "Temp", Factor = 0.1 }, new ParameterLayoutInfo { Name = "Count", Offset = 2 } } },
                new CommissioningLayoutInfo { Type = CommissioningLayoutType.Log, Id = 2, Name = "Alarms", Parameters = new[] { new ParameterLayoutInfo { Name = "Alarm", Bit = 1 } } },
            }
        };

        /// <summary>
        /// Serves reads from the image; a read running past the end returns the partial bytes with
        /// "out of memory", a full read returns null.
        /// </summary>
        private static ReadLogData Reader(byte[] image) => (uint offset, uint size, out byte[] data) =>
        {
            data = image.Skip((int)offset).Take((int)size).ToArray();
            return data.Length == size ? null : "out of memory";
        };

        /// <summary>
        /// Registers the zone service before building DeviceLogs, and sets the geolocation that the
        /// export test looks for in the CSV and JSON.
        /// </summary>
        private static DeviceLogs Retrieve(byte[] image, out string error)
        {
            IoC.Instance.Register<IPosixZoneService, DefaultPosixZoneService>(true);
            var logs = new DeviceLogs(Model(), DateTime.UtcNow) { Geolocation = new GeolocationPosition(45.5, 12.25) };
            error = logs.RetrieveLogs(Reader(image), false, 0, null);
            return logs;
        }

        [Fact]
        public void LogMemoryBecomesRecords()
        {
            var logs = Retrieve(BuildImage(), out var error);

            Assert.Null(error);
            Assert.Equal(new[] { "Hourly", "Alarms" }, logs.Logs.Select(log => log.Name));
            var periodic = logs.Logs[0];
            Assert.Equal(0x1122334455667788UL, periodic.DeviceUUID);
            var temp = periodic.Variables.First().Samples;
            Assert.Equal(new uint[] { Start, Start + 60, Start + 120 }, temp.Select(s => s.TimeStamp));
            Assert.Equal(new object[] { 21.5f, -3f, null }, temp.Select(s => s.Value));
            Assert.Equal(new object[] { (ushort)7, (ushort)8, null }, periodic.Variables.Last().Samples.Select(s => s.Value));
            Assert.Equal(new object[] { true, false }, logs.Logs[1].Variables.Single().Samples.Select(s => s.Value));

            // a later update reads only what is new
            Assert.Null(logs.UpdateLogs(Reader(BuildImage()), false, 0, null));
            // Reading the same image again adds no samples, so Temp still has 3.
            Assert.Equal(3, logs.Logs[0].Variables.First().Samples.Length);
        }

        // the zone string of the cloud log data: standard and daylight parts with the yearly rules, whatever the date
        [Fact]
        public void ZonesGiveTheirPosixStrings()
        {
            string Posix(string id) => new DefaultPosixZoneService().GetPosixString(TimeZoneInfo.FindSystemTimeZoneById(id));
            // Rome: standard <+01>, written -1 because POSIX counts east of UTC as negative,
            // daylight <+02> from the last Sunday of March at the default 02:00 to the last Sunday
            // of October at 03:00.
            Assert.Equal("<+01>-1<+02>,M3.5.0,M10.5.0/3", Posix("Europe/Rome"));
            Assert.Equal("<+10>-10<+11>,M10.1.0,M4.1.0/3", Posix("Australia/Sydney"));
            // Tokyo has no daylight saving rule, so only the standard part is written.
            Assert.Equal("<+09>-9", Posix("Asia/Tokyo"));
        }

        // a user whose Documents and local data folders don't exist yet
        [Fact]
        public void LogFoldersAreCreated()
        {
            var home = Environment.GetEnvironmentVariable("HOME");
            // Points HOME at a new empty folder so the properties have to create their folders
            // when read; the finally block deletes it and restores HOME for later tests.
            Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("home").FullName);
            try
            {
                Assert.True(Directory.Exists(Path.GetDirectoryName(CommissioningConstants.LogQueueDirectory)));
                Assert.True(Directory.Exists(CommissioningConstants.ApplicationDataDir));
            }
            finally
            {
                Directory.Delete(Environment.GetEnvironmentVariable("HOME"), true);
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }

        [Fact]
        public void CorruptHeadersAreReported()
        {
            var image = BuildImage();
            // Offset 5 lies in the generic header's zero padding, so only its CRC check can notice
            // the flipped byte.
            image[5] ^= 0xFF;
            Retrieve(image, out var error);
            Assert.False(string.IsNullOrEmpty(error));

            image = BuildImage();
            // Offset 16 + 14 is the low byte of the periodic header's count field, caught by that
            // header's CRC.
            image[16 + 14] ^= 0xFF;
            Retrieve(image, out error);
            Assert.False(string.IsNullOrEmpty(error));

            // 60 bytes hold only the generic header (16) and the periodic header (44), so the next
            // read runs past the end and the reader's own message comes back as the error.
            Retrieve(BuildImage().Take(60).ToArray(), out error);
            Assert.Equal("out of memory", error);
        }

        [Fact]
        public void LogsAreExportedAsCsvAndCloudJson()
        {
            var logs = Retrieve(BuildImage(), out _);
            var path = Path.GetTempFileName();
            logs.ToCSV(path);

            var rows = new List<string[]>();
            using (var parser = new CsvParser(new StreamReader(path)))
                for (var row = parser.Read(); row != null; row = parser.Read())
                    rows.Add(row);
            File.Delete(path);
            // Header data appears as key and value rows, while the Temp row holds one cell per
            // sample, with an empty cell for the device-off sample.
            Assert.Contains(rows, row => row[0] == "Geolocation" && row[1] == "45.5,12.25");
            Assert.Contains(rows, row => row[0] == "DeviceUUID" && row[1] == "1122334455667788");
            Assert.Contains(rows, row => row.SequenceEqual(new[] { "Temp", "21.5", "-3", "" }));

            var json = JObject.Parse(logs.ToJson(false));
            Assert.Equal("45.5,12.25", (string)json["Geolocation"]);
            Assert.Equal(0x1122334455667788UL, (ulong)json["DeviceUUID"]);
            // Logs keep model order, so index 1 is Alarms, with two timestamps and one boolean per
            // sample.
            var log = json["Logs"][1];
            Assert.Equal("Alarms", (string)log["Name"]);
            Assert.Equal(2, log["TimeStamps"].Count());
            Assert.Equal(new[] { true, false }, log["Variables"][0]["Values"].Select(v => (bool)v));

            // filed for the cloud upload: the queue's INI names the device and the project
            var queue = CommissioningConstants.LogQueueDirectory;
            // Emptying the queue first lets Single() below find only the INI written by this call.
            if (Directory.Exists(queue))
                Directory.Delete(queue, true);
            var model = Model();
            // The queued files share a base name that begins with the device UUID in hex: the INI,
            // the model as .stc, the log JSON and the languages as .sti18n.
            logs.CacheCloudLogsInfo(model, new[] { new LanguageData { Name = "en" } }, null, 0, "Boiler 2");
            var ini = Directory.GetFiles(queue, "*.ini").Single();
            Assert.StartsWith("1122334455667788_", Path.GetFileName(ini));
            Assert.Contains("ProjectGUID=" + model.Info.Guid, File.ReadAllLines(ini));
            Assert.Contains("DeviceName=Boiler 2", File.ReadAllLines(ini));
            var name = Path.ChangeExtension(ini, null);
            Assert.Equal(model.Info.Guid, CommissioningInfo.Load(File.ReadAllBytes(name + ".stc")).Info.Guid);
            Assert.Equal(0x1122334455667788UL, (ulong)JObject.Parse(File.ReadAllText(name + ".json"))["DeviceUUID"]);
            Assert.Equal("en", (string)JArray.Parse(File.ReadAllText(name + ".sti18n"))[0]["Name"]);
        }
    }
}
