/*
 * Folders of the application on the device; the user's folders are created when they don't exist yet.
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
            get { return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create); }
        }
        /// <summary>
        /// Gets the folder of the logs waiting to be uploaded to the cloud
        /// </summary>
        public static string LogQueueDirectory
        {
            get { return PathUtils.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create), "LogsQueue"); }
        }
    }
}
