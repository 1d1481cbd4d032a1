/*
 * Folders of the application on the device.
 */
using ObvaVex.Utils;
using System;

namespace ObvaVex.Commissioning
{
    public static class CommissioningConstants
    {
        /// <summary>
        /// Gets the folder of the application's own data
        /// </summary>
        public static string ApplicationDataDir
        {
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData); }
        }
        /// <summary>
        /// Gets the folder of the local databases (the log cache) and of the log exports
        /// </summary>
        public static string DatabasesDir
        {
            get { return PathUtils.Combine(ApplicationDataDir, "Databases"); }
        }
        /// <summary>
        /// Gets the folder of the logs waiting to be uploaded to the cloud
        /// </summary>
        public static string LogQueueDirectory
        {
            get { return PathUtils.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "LogsQueue"); }
        }
    }
}
