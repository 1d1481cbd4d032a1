/*
 * SQLite row for one logged variable value read from a device, with its time, log identity and
 * device UUID.
 */
using Rendarel.Services.Contracts;
using ObvaVex.Commissioning;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using SQLite;

namespace Rendarel.Services
{
    public class LogItem
    {
        /// <summary>
        /// SQLite assigns Id on insert, so 0 marks a row that is not yet stored; SaveItemAsync
        /// relies on this.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// Seconds since 1970-01-01.
        /// </summary>
        public uint Timestamp { get; set; }
        public string TimeStampString
        {
            get
            {
                // This DateTime has Unspecified kind, and ToLocalTime treats such a value as UTC.
                // For example, Timestamp 0 is shown as the Unix epoch in local time.
                var d = new System.DateTime(1970, 1, 1, 0, 0, 0, 0);
                d = d.AddSeconds(Timestamp);
                d = d.ToLocalTime();
                return d.ToString("yyyy-MM-dd HH:mm:ss");
            }
        }
        public string VarName { get; set; }
        public string Value { get; set; }
        public string DeviceUUID { get; set; }

        public string LogId { get; set; }
        public string LogName { get; set; }
    }
}
