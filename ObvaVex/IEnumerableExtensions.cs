/*
 * Small helpers on sequences used across the framework.
 */
using System;
using System.Collections.Generic;
using System.Linq;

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
        /// Gets the index of the first item equal to <paramref name="item"/>, or -1
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T item) => items.IndexOf(other => EqualityComparer<T>.Default.Equals(other, item));

        /// <summary>
        /// Gets the items, the first of each key only
        /// </summary>
        public static IEnumerable<T> DistinctBy<T, TKey>(this IEnumerable<T> items, Func<T, TKey> key)
        {
            var keys = new HashSet<TKey>();
            foreach (var item in items)
                if (keys.Add(key(item)))
                    yield return item;
        }

        /// <summary>
        /// Removes the items from the list
        /// </summary>
        public static void RemoveRange<T>(this List<T> list, IEnumerable<T> items)
        {
            foreach (var item in items.ToList())
                list.Remove(item);
        }
    }
}
