/*
 * Parses a response that carries one big-endian 32-bit value at frame index 3, exposed as Time.
 */
using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class RequestToSendResponse :  BootLoaderMessage
    {
        public uint Time { get; set; }

        public RequestToSendResponse() => responseLength = 6;
        
        protected override void FillResponse()
        {
            base.FillResponse();
            Time = BigEndianBytesConverter.Instance.ToUInt32(MessageFrame, 3);
        }
    }
}
