/*
 * Folder helpers.
 */
using System.IO;

namespace ObvaVex.Utils
{
    public static class DirectoryUtils
    {
        /// <summary>
        /// Creates the folder, with its parents, if it does not exist
        /// </summary>
        public static void CreateDirIfNeeded(string dir)
        {
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
                Directory.CreateDirectory(dir);
        }
    }
}
