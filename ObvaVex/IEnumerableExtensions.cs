/*
 * Small helpers on sequences used across the framework.
 */
using System;
using System.Collections.Generic;

namespace ObvaVex
{
    public static class IEnumerableExtensions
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
        /// Gets the index of the first item equal to <paramref name="value"/>, or -1
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T value)
        {
            return items.IndexOf(item => EqualityComparer<T>.Default.Equals(item, value));
        }
    }
}
