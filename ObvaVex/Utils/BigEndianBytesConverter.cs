/*
 * Conversions between numbers and their big-endian (network order) bytes.
 */
using System;
using System.Linq;

namespace ObvaVex.Utils
{
    /// <summary>
    /// Big-endian conversions between numbers and bytes
    /// </summary>
    public sealed class BigEndianBytesConverter
    {
        #region Getter / Setters

        /// <summary>
        /// Gets the converter
        /// </summary>
        public static BigEndianBytesConverter Instance { get; } = new BigEndianBytesConverter();

        #endregion

        #region Methods

        /// <summary>
        /// Each reader copies its bytes through Native, so the caller's array is never reordered.
        /// Example: ToUInt16 of {0x12, 0x34} at offset 0 becomes {0x34, 0x12} on a little-endian
        /// machine, which reads as 0x1234 (4660). If fewer than the needed bytes follow the offset,
        /// Take yields a short array and BitConverter throws.
        /// </summary>
        public short ToInt16(byte[] value, int offset) => BitConverter.ToInt16(Native(value, offset, 2), 0);
        public ushort ToUInt16(byte[] value, int offset) => BitConverter.ToUInt16(Native(value, offset, 2), 0);
        public int ToInt32(byte[] value, int offset) => BitConverter.ToInt32(Native(value, offset, 4), 0);
        public uint ToUInt32(byte[] value, int offset) => BitConverter.ToUInt32(Native(value, offset, 4), 0);
        public long ToInt64(byte[] value, int offset) => BitConverter.ToInt64(Native(value, offset, 8), 0);
        public ulong ToUInt64(byte[] value, int offset) => BitConverter.ToUInt64(Native(value, offset, 8), 0);
        /// <summary>
        /// Floating-point values are swapped as raw IEEE 754 bytes, exactly like integers of the
        /// same width.
        /// </summary>
        public float ToSingle(byte[] value, int offset) => BitConverter.ToSingle(Native(value, offset, 4), 0);
        public double ToDouble(byte[] value, int offset) => BitConverter.ToDouble(Native(value, offset, 8), 0);

        /// <summary>
        /// BitConverter writes machine order, and Big turns it around: GetBytes((ushort)0x1234)
        /// gives {0x12, 0x34}.
        /// </summary>
        public byte[] GetBytes(short value) => Big(BitConverter.GetBytes(value));
        public byte[] GetBytes(ushort value) => Big(BitConverter.GetBytes(value));
        public byte[] GetBytes(int value) => Big(BitConverter.GetBytes(value));
        public byte[] GetBytes(uint value) => Big(BitConverter.GetBytes(value));
        public byte[] GetBytes(long value) => Big(BitConverter.GetBytes(value));
        public byte[] GetBytes(ulong value) => Big(BitConverter.GetBytes(value));
        public byte[] GetBytes(float value) => Big(BitConverter.GetBytes(value));
        public byte[] GetBytes(double value) => Big(BitConverter.GetBytes(value));

        // Takes the bytes of a number in the machine's order
        private static byte[] Native(byte[] value, int offset, int size)
            => Big(value.Skip(offset).Take(size).ToArray());

        // Swaps between big-endian and the machine's order (both ways alike)
        private static byte[] Big(byte[] bytes)
        {
            // The array is reversed in place and returned. Every caller passes a fresh array (from
            // ToArray or BitConverter.GetBytes), so no shared buffer changes. A big-endian machine
            // returns the bytes untouched.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(bytes);
            return bytes;
        }

        #endregion
    }
}
