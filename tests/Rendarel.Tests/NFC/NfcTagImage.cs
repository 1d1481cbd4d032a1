/*
 * Builds tag memory images for the NFC tests. Block appends a CRC16 with seed 0 over its joined
 * parts, and Header chains four such blocks with multi-byte fields in BitConverter byte order. Tag
 * adds the data area as one more block, so its CRC directly follows the data.
 */
using System;
using System.Linq;
using System.Text;
using ObvaVex.Utils;

namespace Rendarel.Tests.NFC
{
    /// <summary>Builds the memory image of a tag: the four CRC-tailed header blocks, the data area and its CRC.</summary>
    public static class NfcTagImage
    {
        public static readonly Guid Oem = new Guid("6f9619ff-8b86-d011-b42d-00c04fc964ff");
        public const ulong Serial = 0x1122334455667788;
        public const string MachineCode = "MC01";

        public static byte[] Block(params byte[][] parts)
        {
            var bytes = parts.SelectMany(p => p).ToArray();
            return bytes.Concat(new Crc16().ComputeChecksumBytes(bytes, 0)).ToArray();
        }

        /// <summary>
        /// A 16-byte ASCII field padded with NULs; longer text is not cut.
        /// </summary>
        private static byte[] Text(string text) => Encoding.ASCII.GetBytes(text.PadRight(16, '\0'));

        public static byte[] Header(Guid project)
        {
            // Each of the last three header blocks starts with this 2-byte version 1.
            var version = BitConverter.GetBytes((ushort)1);
            return Block(new byte[] { 0x12, 0x34, 0x00, 0x10, 0x00, 0x01 })
                .Concat(Block(version, BitConverter.GetBytes(Serial), BitConverter.GetBytes(0x01020304u), BitConverter.GetBytes(0x0102u)))
                .Concat(Block(version, Oem.ToByteArray(), Text(MachineCode), Guid.Empty.ToByteArray(), Text(""), Text("F1"), Text("F2"), Text("F3"), BitConverter.GetBytes(86400u)))
                .Concat(Block(version, project.ToByteArray(), new byte[] { 1, 2, 3, 0 }, BitConverter.GetBytes(0xCAFEu)))
                .ToArray();
        }

        public static byte[] Tag(Guid project, byte[] data) => Header(project).Concat(Block(data)).ToArray();
    }
}
