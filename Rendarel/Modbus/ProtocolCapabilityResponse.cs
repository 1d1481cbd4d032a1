/*
 * Parses a capability response whose fields start at frame index 3. They are a big-endian 16-bit
 * baud value, three one-byte settings and a big-endian 16-bit receive limit.
 */
using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class ProtocolCapabilityResponse : BootLoaderMessage
    {
        public ushort Baudrate { get; private set; }

        public byte NewDataLength { get; private set; }

        public byte NewParity { get; private set; }

        public byte RebootAtTheEnd { get; private set; }

        public ushort MaxNByteInRX { get; private set; }

        public ProtocolCapabilityResponse()
        {
            // The 7 covers the field bytes read below: 2 + 1 + 1 + 1 + 2.
            responseLength = 7 + 2;
        }

        protected override void FillResponse()
        {
            base.FillResponse();

            this.Baudrate = BigEndianBytesConverter.Instance.ToUInt16(this.MessageFrame, 3);
            this.NewDataLength = this.MessageFrame[3 + 2];
            this.NewParity = this.MessageFrame[3 + 3];
            this.RebootAtTheEnd = this.MessageFrame[3 + 4];
            // Reads indices 8 and 9, the last bytes used.
            this.MaxNByteInRX = BigEndianBytesConverter.Instance.ToUInt16(this.MessageFrame, 3 + 5);
        }
    }
}
