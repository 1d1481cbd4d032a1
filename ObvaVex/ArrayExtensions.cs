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
        /// Sets every element of an array to a value
        /// </summary>
        public static void Fill<T>(this T[] array, T value)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] = value;
        }

        /// <summary>
        /// Sets every byte of an array to a value (so that a literal such as 0x00 needs no type argument)
        /// </summary>
        public static void Fill(this byte[] array, byte value) => Fill<byte>(array, value);

        /// <summary>
        /// Gets an array of the elements of another array followed by those of this one
        /// </summary>
        public static T[] Prepend<T>(this T[] source, T[] elements)
        {
            return elements.Concat(source).ToArray();
        }

        /// <summary>
        /// Gets an array of the elements of this array followed by those of another one
        /// </summary>
        public static T[] Append<T>(this T[] source, T[] elements)
        {
            return source.Concat(elements).ToArray();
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
