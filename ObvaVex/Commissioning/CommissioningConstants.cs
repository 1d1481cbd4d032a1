/*
 * Folders of the application on the device; the user's folders are created when they don't exist yet.
 */
using ObvaVex.Utils;
using System;

namespace ObvaVex.Commissioning
{
    public static class CommissioningConstants
    {
        private static string applicationDir;
        private static string applicationDataDir;

        /// <summary>
        /// Gets or sets the folder of the application's private files (by default the user's application data folder)
        /// </summary>
        public static string ApplicationDir
        {
            get { return applicationDir ?? Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create); }
            set { applicationDir = value; }
        }
        /// <summary>
        /// Gets the folder of the installed target definitions (*.tdef)
        /// </summary>
        public static string TargetsDir
        {
            get { return PathUtils.Combine(ApplicationDir, "Targets"); }
        }

        /// <summary>
        /// Gets or sets the folder of the application's own data (by default the user's local data folder)
        /// </summary>
        public static string ApplicationDataDir
        {
            get { return applicationDataDir ?? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create); }
            set { applicationDataDir = value; }
        }
        /// <summary>
        /// Gets the folder of the content packages downloaded from the cloud
        /// </summary>
        public static string CloudCacheDir
        {
            get { return PathUtils.Combine(ApplicationDataDir, "CloudCache"); }
        }
        /// <summary>
        /// Gets the folder of the user's own files of each product (configurations, settings, reports)
        /// </summary>
        public static string PersonalDir
        {
            get { return PathUtils.Combine(ApplicationDataDir, "Personal"); }
        }
        /// <summary>
        /// Gets the folder of the local databases (the log cache) and of the log exports
        /// </summary>
        public static string DatabasesDir
        {
            get { return PathUtils.Combine(ApplicationDataDir, "Databases"); }
        }
        /// <summary>
        /// Gets the file where the system errors of the device last connected are kept
        /// </summary>
        public static string DeviceSystemErrorFilePath
        {
            get { return PathUtils.Combine(ApplicationDataDir, "DeviceSystemErrors.xml"); }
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
