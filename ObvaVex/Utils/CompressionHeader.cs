/*
 * The 40-byte header of a compressed datablock that a device holds in its file records, followed
 * by the compressed bytes. Layout (big-endian): [0..15] project GUID, [16..17] file type,
 * [18..19] CRC-16 (Modbus: seed 0xFFFF, polynomial 0xA001) of the compressed bytes,
 * [20..23] compressed size, [24..39] reserved. The compressed bytes are a gzip stream (RFC 1952).
 */
using System;
using System.IO;
using System.IO.Compression;

namespace ObvaVex.Utils
{
    /// <summary>
    /// Header of a compressed datablock
    /// </summary>
    public class CompressionHeader
    {
        #region Constants

        /// <summary>
        /// Size of the header in bytes
        /// </summary>
        public const int Size = 40;

        #endregion

        #region Enums

        /// <summary>
        /// Content of a datablock
        /// </summary>
        public enum FileTypes : ushort
        {
            STCDatablock = 1,
            TARDatablock = 2
        }

        #endregion

        #region Getter / Setters

        public Guid Guid { get; private set; }

        public ushort FileType { get; private set; }

        public ushort Crc { get; private set; }

        /// <summary>
        /// Gets the size of the compressed bytes that follow the header
        /// </summary>
        public uint CompressedSize { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the header at the start of <paramref name="data"/>, or null if there is none
        /// </summary>
        public static CompressionHeader Parse(byte[] data)
        {
            if (data == null || data.Length < Size)
                return null;
            var header = new CompressionHeader
            {
                Guid = new Guid(data.Slice(0, 16)),
                FileType = BigEndianBytesConverter.Instance.ToUInt16(data, offset: 16),
                Crc = BigEndianBytesConverter.Instance.ToUInt16(data, offset: 18),
                CompressedSize = BigEndianBytesConverter.Instance.ToUInt32(data, offset: 20)
            };
            return Enum.IsDefined(typeof(FileTypes), header.FileType) && header.CompressedSize > 0 ? header : null;
        }

        /// <summary>
        /// Gets the uncompressed content of a datablock (header and compressed bytes), or null if it is damaged
        /// </summary>
        public static byte[] Decompress(byte[] datablock)
        {
            var header = Parse(datablock);
            if (header == null || datablock.Length < Size + header.CompressedSize)
                return null;
            var compressed = datablock.Slice(Size, (int)header.CompressedSize);
            if (new Crc16().ComputeChecksum(compressed, 0xFFFF) != header.Crc)
                return null;
            try
            {
                using (var input = new GZipStream(new MemoryStream(compressed), CompressionMode.Decompress))
                using (var output = new MemoryStream())
                {
                    input.CopyTo(output);
                    return output.ToArray();
                }
            }
            catch (InvalidDataException)
            {
                return null;
            }
        }

        #endregion
    }
}
