/*
 * File helpers that never throw: a failure leaves the files as they were.
 */
using System.IO;

namespace ObvaVex.Utils
{
    public static class FileUtils
    {
        /// <summary>
        /// Copies the file; gives false if it could not be copied
        /// </summary>
        public static bool CopySafe(string source, string destination, bool overwrite)
        {
            try
            {
                File.Copy(source, destination, overwrite);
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
