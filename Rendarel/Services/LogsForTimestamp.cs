/*
 * Groups the log items that share one timestamp text.
 */
using System.Collections.Generic;

namespace Rendarel.Services
{
    public class LogsForTimestamp
    {
        public string Timestamp { get; set; }
        /// <summary>
        /// The list starts empty, so items can be added without a null check.
        /// </summary>
        public List<LogItem> AssociatedLogs { get; set; } = new List<LogItem>();
    }
}
