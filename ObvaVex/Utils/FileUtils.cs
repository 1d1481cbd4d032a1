/*
 * File helpers that never throw: a failure leaves the files as they were.
 */
using System.IO;

namespace ObvaVex.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Deletes the file if it exists; gives false if it could not be deleted
        /// </summary>
        public static bool DeleteSafe(string path)
        {
            try
            {
                if (File.Exists(path))
                    File.Delete(path);
                return true;
            }
            catch (IOException)
            {
                return false;
            }
            catch (System.UnauthorizedAccessException)
            {
                return false;
            }
        }
    }
}
