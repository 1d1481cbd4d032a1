/*
 * CRC-16 of the device memory images (log headers, NFC data): reflected polynomial 0xA001,
 * starting from the seed given (0 gives CRC-16/ARC), no final xor; stored little-endian.
 */
using System;

namespace ObvaVex.Utils
{
    /// <summary>
    /// Computes the CRC-16 of a block of bytes
    /// </summary>
    public class Crc16
    {
        private const ushort Polynomial = 0xA001;

        /// <summary>
        /// Gets the CRC of the data
        /// </summary>
        public ushort ComputeChecksum(byte[] data, int seed)
        {
            var crc = (ushort)seed;
            foreach (var item in data)
            {
                crc ^= item;
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ Polynomial) : (ushort)(crc >> 1);
            }
            return crc;
        }

        /// <summary>
        /// Gets the CRC of the data as the two bytes stored after it
        /// </summary>
        public byte[] ComputeChecksumBytes(byte[] data, int seed)
        {
            return BitConverter.GetBytes(ComputeChecksum(data, seed));
        }
    }
}
