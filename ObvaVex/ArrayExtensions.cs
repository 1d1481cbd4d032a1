/*
 * Small helpers on arrays used across the framework.
 */
using System;
using System.Linq;

namespace ObvaVex
{
    public static class ArrayExtensions
    {
        /// <summary>
        /// Copies a part of an array
        /// </summary>
        public static T[] Slice<T>(this T[] source, int start, int length)
        {
            var result = new T[length];
            Array.Copy(source, start, result, 0, length);
            return result;
        }

        /// <summary>
        /// Gets whether two byte arrays hold the same bytes (two nulls are equal)
        /// </summary>
        public static bool EqualTo(this byte[] a, byte[] b)
        {
            return a == null || b == null ? a == b : a.SequenceEqual(b);
        }
    }
}
