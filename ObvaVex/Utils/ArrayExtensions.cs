/*
 * Helpers on arrays.
 */
using System.Linq;

namespace ObvaVex.Utils
{
    /// <summary>
    /// Helpers on arrays
    /// </summary>
    public static class ArrayExtensions
    {
        /// <summary>
        /// Gets whether two arrays hold the same bytes (two nulls are equal)
        /// </summary>
        public static bool EqualTo(byte[] a, byte[] b)
            => a == null || b == null ? a == b : a.SequenceEqual(b);
    }
}
