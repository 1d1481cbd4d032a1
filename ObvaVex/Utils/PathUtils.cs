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
        /// Combines the parts into a path, skipping null or empty parts
        /// </summary>
        public static string Combine(params string[] parts)
        {
            return Path.Combine(parts.Where(part => !string.IsNullOrEmpty(part)).ToArray());
        }
    }
}
