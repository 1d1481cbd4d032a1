/*
 * Stores device log items in a local SQLite file and purges the ones older than six months. The
 * constructor creates the folder and table before any other call. Some members block on async
 * calls while others return tasks.
 */
using Rendarel.Services.Contracts;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Targeting;
using ObvaVex.Utils;
using SQLite;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Rendarel.Services
{
    public class LogsDatabase: ILogsDbService
    {
        readonly SQLiteAsyncConnection database;

        public LogsDatabase()
        {
            Directory.CreateDirectory(CommissioningConstants.DatabasesDir);
            string dbPath = PathUtils.Combine(CommissioningConstants.DatabasesDir, "logCache.db");
            database = new SQLiteAsyncConnection(dbPath);
            // The wait makes the constructor return only once the table exists, so later queries
            // never hit a missing table.
            database.CreateTableAsync<LogItem>().Wait();
        }
        public Task<List<LogItem>> GetItemsAsync()
        {
            return database.Table<LogItem>().ToListAsync();
        }
        public bool HasLogsForDevice(string deviceUUID)
        {
            // Blocks until the query completes. It is true when any row carries this UUID.
            return database.Table<LogItem>().FirstOrDefaultAsync(l => l.DeviceUUID == deviceUUID).GetAwaiter().GetResult() != null;
        }
        public Task<int> SaveItemsAsync(IEnumerable<LogItem> items)
        {
            // The second argument runs every insert in one transaction, so a failure stores none
            // of the items.
            return database.InsertAllAsync(items, true);
        }
        public Task<int> SaveItemAsync(LogItem item)
        {
            // A non-zero Id means the row already exists and is updated; otherwise it is inserted
            // and gets a new Id.
            if (item.Id != 0)
            {
                return database.UpdateAsync(item);
            }
            else
            {
                return database.InsertAsync(item);
            }
        }
        public Task<int> DeleteItemAsync(LogItem item)
        {
            return database.DeleteAsync(item);
        }
        public bool DeleteOldItems()
        {
            try
            {
                // The cutoff is the seconds from DateAndTime.MinValue to six months before now,
                // compared with LogItem.Timestamp.
                double periodTstamp = (DateTime.UtcNow.AddMonths(-6) - DateAndTime.MinValue).TotalSeconds;
                IEnumerable<LogItem> dbLogs = GetItemsAsync().GetAwaiter().GetResult();
                // Each delete is started without being awaited, so true is returned once the
                // deletes are issued. Failures inside them are not seen here.
                dbLogs.Where(dbLog => dbLog.Timestamp < periodTstamp).ForEach(item => DeleteItemAsync(item));
                return true;
            }
            catch
            {
                // Any failure while reading the rows yields false.
                return false;
            }
            
        }
    }
}
