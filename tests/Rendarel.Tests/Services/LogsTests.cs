/*
 * The periodic-log cache (LogsDatabase, as App.InitIoC registers it) and the export of cached logs
 * to Excel (ExcelUtils), read back with ClosedXML.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ClosedXML.Excel;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Targeting;
using Rendarel.Services;
using Rendarel.Services.Contracts;
using Rendarel.Utils;
using Xunit;

namespace Rendarel.Tests.Services
{
    /// <summary>
    /// Belongs to the IoC collection, so xUnit does not run it at the same time as other tests in
    /// that collection.
    /// </summary>
    [Collection("IoC")]
    public class LogsTests
    {
        /// <summary>
        /// A timestamp is the whole number of seconds since DateAndTime.MinValue; the cast to uint
        /// drops any fraction.
        /// </summary>
        private static uint Seconds(DateTime time) => (uint)(time - DateAndTime.MinValue).TotalSeconds;

        /// <summary>
        /// All items share log id "1" and the name "Hourly"; only the device, variable, value and
        /// time change.
        /// </summary>
        private static LogItem Item(string device, string name, string value, uint time)
            => new LogItem { DeviceUUID = device, VarName = name, Value = value, Timestamp = time, LogId = "1", LogName = "Hourly" };

        [Fact]
        public async Task CacheStoresReadsBackAndPurgesRowsOlderThanSixMonths()
        {
            // Reset empties the container and only the log cache is registered, so the test does
            // not depend on registrations made by other tests.
            IoC.Reset();
            IoC.Instance.Register<ILogsDbService, LogsDatabase>(false);
            // A random 16-character uppercase hex device id keeps this run's rows apart from any
            // others in the same database file.
            string device = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant();
            var cache = IoC.Instance.Resolve<ILogsDbService>();
            Assert.False(cache.HasLogsForDevice(device));
            // old lies seven months back, beyond the six-month limit, while now is inside it.
            uint now = Seconds(DateTime.UtcNow), old = Seconds(DateTime.UtcNow.AddMonths(-7));
            // SaveItemsAsync returns the number of rows saved, three here.
            Assert.Equal(3, await cache.SaveItemsAsync(new[] { Item(device, "Temp", "21.5", now), Item(device, "Count", "7", now), Item(device, "Temp", "3.0", old) }));

            // The rows must still be readable after the service is resolved again.
            cache = IoC.Instance.Resolve<ILogsDbService>();
            Assert.True(cache.HasLogsForDevice(device));
            var temp = (await cache.GetItemsAsync()).Single(i => i.DeviceUUID == device && i.Timestamp == now && i.VarName == "Temp");
            temp.Value = "22.0";
            // Saving an item that was read back updates its row instead of adding one, so the next
            // check finds three values, not four.
            Assert.Equal(1, await cache.SaveItemAsync(temp));
            Assert.Equal(new[] { "22.0", "3.0", "7" }, (await cache.GetItemsAsync()).Where(i => i.DeviceUUID == device).Select(i => i.Value).OrderBy(v => v));

            // The purge may finish after DeleteOldItems returns, so the loop polls up to 50 times,
            // 100 ms apart, until at most two of this device's rows are left.
            Assert.True(cache.DeleteOldItems());
            for (int wait = 0; wait < 50 && (await cache.GetItemsAsync()).Count(i => i.DeviceUUID == device) > 2; wait++)
                await Task.Delay(100);
            // Only the two current rows remain; the row seven months old is gone.
            Assert.Equal(new[] { now, now }, (await cache.GetItemsAsync()).Where(i => i.DeviceUUID == device).Select(i => i.Timestamp));
            // The cache lives in a logCache.db file in the databases folder.
            Assert.True(File.Exists(Path.Combine(CommissioningConstants.DatabasesDir, "logCache.db")));
        }

        [Fact]
        public void ExportWritesOneRowPerTimestampAndOneColumnPerVariable()
        {
            // Two timestamps are used: this fixed UTC start and the time 60 seconds after it.
            uint start = Seconds(new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc));
            var items = new[] { Item("D", "Count", "7", start), Item("D", "Temp", "21.5", start), Item("D", "Count", "8", start + 60), Item("D", "Temp", "21.7", start + 60) };
            // Grouping by timestamp string, then sorting each group by variable name, gives one
            // table row per time with the columns ordered Count, Temp.
            var groups = items.GroupBy(i => i.TimeStampString).OrderBy(g => g.Key)
                .Select(g => new LogsForTimestamp { Timestamp = g.Key, AssociatedLogs = g.OrderBy(i => i.VarName).ToList() }).ToList();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");

            // The description map is applied to the headers: Temp's description is appended to its
            // name, while Count's empty one leaves the name alone.
            ExcelUtils.WriteTwoWayTable(path, groups, new System.Collections.Generic.Dictionary<string, string> { ["Temp"] = "Room temperature", ["Count"] = "" });

            using (var workbook = new XLWorkbook(path))
            {
                var rows = workbook.Worksheet("Sheet1").RangeUsed().Rows().Select(r => r.Cells().Select(c => c.GetString()).ToArray()).ToArray();
                // The header row has a single space in its first cell, followed by the variable
                // columns.
                Assert.Equal(new[] { " ", "Count", "Temp - Room temperature" }, rows[0]);
                Assert.Equal(new[] { items[0].TimeStampString, "7", "21.5" }, rows[1]);
                Assert.Equal(new[] { items[2].TimeStampString, "8", "21.7" }, rows[2]);
                // One header row plus one row for each of the two timestamps.
                Assert.Equal(3, rows.Length);
            }
            File.Delete(path);
        }
    }
}
