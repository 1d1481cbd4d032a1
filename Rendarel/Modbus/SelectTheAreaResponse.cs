/*
 * Parses a response that echoes the area as a big-endian 16-bit value at index 3 and overwrites
 * the inherited area field with it.
 */
using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class SelectTheAreaResponse : SelectTheAreaRequest
    {
        public SelectTheAreaResponse()
        {
            responseLength = 4;
        }

        protected override void FillResponse()
        {
            base.FillResponse();
            area = BigEndianBytesConverter.Instance.ToUInt16(MessageFrame, 3);
        }
    }
}
