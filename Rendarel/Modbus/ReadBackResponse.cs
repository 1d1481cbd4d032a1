/*
 * Parses a read-back response made of a big-endian start address at index 3, a big-endian count at
 * index 7, and then that many data bytes from index 9.
 */
using System;

using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class ReadBackResponse : BootLoaderMessage
    {
        private uint startingAddress;
        private ushort nOfByte;
        private byte[] data;

        public uint StartingAddress => startingAddress;
        public ushort NOfByte => nOfByte;
        public byte[] Data => data;

        public ReadBackResponse()
        {
        }

        protected override void FillResponse()
        {
            base.FillResponse();
            this.startingAddress = BigEndianBytesConverter.Instance.ToUInt32(MessageFrame, 3);
            this.nOfByte = BigEndianBytesConverter.Instance.ToUInt16(MessageFrame, 3 + 4);
            this.data = new byte[this.nOfByte];
            // Array.Copy throws ArgumentException if the frame holds fewer data bytes than the
            // count declares.
            Array.Copy(MessageFrame, 3 + 4 + 2, this.data, 0, this.nOfByte);
        }
    }
}
