/*
 * Parses a data-segment response of exactly 12 frame bytes: a big-endian start address at index 3,
 * a one-byte count at index 7 and a big-endian 32-bit Time at index 8.
 */
using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class SendDataSegmentResponse : BootLoaderMessage
    {
        
        public uint Time { get; private set; }

        public uint StartingAddress { get; private set; }
        public ushort NOfByte { get; private set; }

        public SendDataSegmentResponse()
        {
            responseLength = 11;
        }

        protected override void FillResponse()
        {
            base.FillResponse();
            // Any other length raises the base class's wrong-frame exception before any field is
            // read.
            if (MessageFrame.Length != 12)
            {
                throw WrongFrameExp;
            }
            StartingAddress = BigEndianBytesConverter.Instance.ToUInt32(MessageFrame, 3);
            NOfByte = MessageFrame[7];
            Time = BigEndianBytesConverter.Instance.ToUInt32(MessageFrame, 8);
        }
    }
}
