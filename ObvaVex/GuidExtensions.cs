/*
 * Helpers on identifiers.
 */
using System;

namespace ObvaVex
{
    public static class GuidExtensions
    {
        /// <summary>
        /// Gets if the identifier is set (not empty)
        /// </summary>
        public static bool IsValid(this Guid id)
        {
            return id != Guid.Empty;
        }
    }
}
