/*
 * Helpers on byte counts.
 */
namespace ObvaVex.Utils
{
    /// <summary>
    /// Helpers on byte counts
    /// </summary>
    public static class BytesUtils
    {
        /// <summary>
        /// Rounds the size up to a multiple of the alignment
        /// </summary>
        public static int AlignSize(int size, int alignment)
            => (size + alignment - 1) / alignment * alignment;
    }
}
