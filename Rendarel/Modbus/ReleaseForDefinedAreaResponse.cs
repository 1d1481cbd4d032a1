/*
 * Parses a response that carries the area at index 3 and a big-endian 32-bit release value at
 * index 5.
 */
using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class ReleaseForDefinedAreaResponse : ReleaseForDefinedAreaRequest
    {
        protected uint release;
        public uint Release => release;

        public ReleaseForDefinedAreaResponse()
        {
            responseLength = 8;
        }
        protected override void FillResponse()
        {
            base.FillResponse();
            // Overwrites the inherited area field with the value read from the response.
            area = BigEndianBytesConverter.Instance.ToUInt16(MessageFrame, 3);
            release = BigEndianBytesConverter.Instance.ToUInt32(MessageFrame, 3 + 2);

        }
    }
}
