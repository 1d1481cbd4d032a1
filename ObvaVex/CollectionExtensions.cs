/*
 * Small helpers on sequences and arrays used across the framework.
 */
using System;
using System.Collections.Generic;

namespace ObvaVex
{
    public static class CollectionExtensions
    {
        /// <summary>
        /// Runs the action on every item
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>
        /// Gets the index of the first item that matches, or -1
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in items)
            {
                if (predicate(item))
                    return index;
                index++;
            }
            return -1;
        }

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
            if (a == null || b == null)
                return a == b;
            if (a.Length != b.Length)
                return false;
            for (var i = 0; i < a.Length; i++)
                if (a[i] != b[i])
                    return false;
            return true;
        }
    }
}
