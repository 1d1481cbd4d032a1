/*
 * Abstract base for NFC header blocks whose last two bytes hold a CRC-16 over the bytes before
 * them. TryLoad checks that tail CRC first, then reads the leading two-byte version, then hands
 * the same array to the subclass's LoadInternal starting just past the version. The static CRC
 * helpers are public, so headers that don't derive from this class can reuse them.
 */
using Rendarel.Resources;
using ObvaVex.Utils;
using System;
using System.Linq;

namespace Rendarel.DataModels.NFC
{
    public abstract class BaseNFCHeader
    {
        public const int HEADER_VERSION_SIZE = 2;
        public const int CRC_SIZE = 2;

        public ushort HeaderVersion { get; set; }

        protected BaseNFCHeader() { }

        public bool TryLoad(byte[] readedBytes, out string error)
        {
            if (!HasValidTailCrc(readedBytes))
            {
                error = GetType().Name + ": " + RendarelStrings.WrongDataCRC;
                return false;
            }

            HeaderVersion = BitConverter.ToUInt16(readedBytes.Take(HEADER_VERSION_SIZE).ToArray(), 0);

            // Subclass parsing begins at offset 2; LoadInternal must assign error on both success
            // and failure.
            if (!LoadInternal(readedBytes, HEADER_VERSION_SIZE, out error))
                return false;

            return true;
        }

        protected abstract bool LoadInternal(byte[] readedBytes, int offset, out string error);

        /// <summary>
        /// Splits off the last CRC_SIZE bytes as the stored checksum and compares them with a CRC
        /// over everything before. For a 10-byte block, bytes 0–7 are checked against bytes 8–9.
        /// </summary>
        public static bool HasValidTailCrc(byte[] readedBytes)
        {
            var dataSize = readedBytes.Length - CRC_SIZE;

            var readCrc = readedBytes.Skip(dataSize).ToArray();
            var dataToValidate = readedBytes.Take(dataSize).ToArray();

            return IsValidCrc(readCrc, dataToValidate);
        }

        public static bool IsValidCrc(byte[] readCrc, byte[] dataToValidate)
        {
            var computedCrc = new Crc16().ComputeChecksumBytes(dataToValidate, 0);

            return readCrc.SequenceEqual(computedCrc);
        }

        public static byte[] CalculateHeaderCrc(byte[] headerData)
        {
            return new Crc16().ComputeChecksumBytes(headerData, 0);
        }
    }
}
