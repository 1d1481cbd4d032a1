/*
 * Local cache of the log values read from devices (LogItem rows).
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Rendarel.Services.Contracts
{
    /// <summary>
    /// Stores the log items read from devices
    /// </summary>
    public interface ILogsDbService
    {
        /// <summary>
        /// Gets every stored item
        /// </summary>
        Task<List<LogItem>> GetItemsAsync();

        /// <summary>
        /// Gets whether any item of the device (UUID as 16 hex digits) is stored
        /// </summary>
        bool HasLogsForDevice(string deviceUUID);

        /// <summary>
        /// Stores the items; returns how many were stored
        /// </summary>
        Task<int> SaveItemsAsync(IEnumerable<LogItem> items);

        /// <summary>
        /// Stores a new item or updates a stored one
        /// </summary>
        Task<int> SaveItemAsync(LogItem item);

        /// <summary>
        /// Deletes a stored item
        /// </summary>
        Task<int> DeleteItemAsync(LogItem item);

        /// <summary>
        /// Deletes the items older than six months; false when the items could not be read
        /// </summary>
        bool DeleteOldItems();
    }
}
