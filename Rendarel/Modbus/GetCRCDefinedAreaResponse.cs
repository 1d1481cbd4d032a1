/*
 * Reads a byte count at frame index 3 and that many bytes after it, then exposes those bytes as a
 * number read as big-endian hex.
 */
using System;
using System.Linq;
using System.Globalization;

using Rendarel.Modbus;

namespace Rendarel.Modbus
{
    public class GetCRCDefinedAreaResponse : BootLoaderMessage
    {
        private byte Byte { get; set; }

        private byte[] Release { get; set; }

        /// <summary>
        /// For example, bytes 0x12,0xAB become "12AB" and parse to 0x12AB. Zero bytes give an empty
        /// string that Parse rejects, and more than four bytes overflow uint.
        /// </summary>
        public uint CRC => UInt32.Parse(String.Join("", Release.Take(Byte).Select(x => x.ToString("X2"))), NumberStyles.HexNumber);

        public bool Compare(uint value)
            => value == CRC;

        protected override void FillResponse()
        {
            base.FillResponse();
            Byte = MessageFrame[3];
            Release = new byte[Byte];
            Array.Copy(MessageFrame, 3 + 1, Release, 0, Byte);
        }
    }
}
