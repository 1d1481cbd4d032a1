/*
 * Path helpers.
 */
using System.IO;
using System.Linq;

namespace ObvaVex.Utils
{
    public static class PathUtils
    {
        /// <summary>
        /// Gets or sets whether paths are written with '/' separators only
        /// </summary>
        public static bool UnixPath { get; set; }

        /// <summary>
        /// Combines the parts into a path, skipping null or empty parts
        /// </summary>
        public static string Combine(params string[] parts)
        {
            string path = Path.Combine(parts.Where(part => !string.IsNullOrEmpty(part)).ToArray());
            return UnixPath ? path.Replace('\\', '/') : path;
        }
    }
}
