/*
 * Zip archive helpers that report a failure instead of throwing.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace ObvaVex.Compression
{
    public static class ZipUtils
    {
        /// <summary>
        /// Extracts every entry of the archive into the folder; gives whether it succeeded and, if not, why
        /// </summary>
        public static (bool Success, string Message) ExtractZipFile(string zipPath, string targetDirectory)
        {
            try
            {
                ZipFile.ExtractToDirectory(zipPath, targetDirectory);
                return (true, null);
            }
            catch (Exception e) when (e is IOException || e is InvalidDataException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                return (false, e.Message);
            }
        }
    }
}
