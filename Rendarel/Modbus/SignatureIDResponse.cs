/*
 * Parses a signature response made of a byte count at index 3 and then that many bytes, which are
 * reversed so the result reads opposite to the frame.
 */
using System;
using System.Linq;

namespace Rendarel.Modbus
{
    public class SignatureIDResponse : BootLoaderMessage
    {
        private byte nByte;
        private byte[] signature;

        public byte NByte => nByte;
        public byte[] Signature => signature;

        public SignatureIDResponse()
        {
        }

        protected override void FillResponse()
        {
            base.FillResponse();
            nByte = MessageFrame[3];
            signature = new byte[nByte];
            // The count is not checked against the frame length, so a short frame makes Array.Copy
            // throw.
            Array.Copy(MessageFrame, 3 + 1, signature, 0, nByte);
            signature = Enumerable.Reverse(signature).ToArray();
        }
    }
}
