/*
 * Builds a read-back request with a big-endian 32-bit start address at frame indices 3 to 6 and a
 * big-endian 16-bit byte count at indices 7 and 8.
 */
using System;
using System.Text;

using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class ReadBackRequest : BootLoaderMessage
    {
        private uint startingAddress;
        private ushort nOfByte;

        public ReadBackRequest(uint startingAddress, ushort nOfByte)
        {
            BuildFrame(4 + 2 + 2, 8);
            this.startingAddress = startingAddress;
            Array.Copy(BigEndianBytesConverter.Instance.GetBytes(this.startingAddress), 0, MessageFrame, 3, 4);
            this.nOfByte = nOfByte;
            // For example, a count of 256 is written as 0x01, 0x00.
            Array.Copy(BigEndianBytesConverter.Instance.GetBytes(this.nOfByte), 0, MessageFrame, 3 + 4, 2);
        }
    }
}
