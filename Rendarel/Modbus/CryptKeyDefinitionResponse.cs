/*
 * Parses a key response. Frame byte 3 gives the key length, and the key bytes that follow are
 * reversed back to the order the request started from.
 */
using System;
using System.Linq;

namespace Rendarel.Modbus
{
    public class CryptKeyDefinitionResponse : CryptKeyDefinitionRequest
    {
        public CryptKeyDefinitionResponse()
        {

        }

        protected override void FillResponse()
        {
            base.FillResponse();
            this.nByte = MessageFrame[3];
            // The declared length must fill the rest of the frame; for example, a 10-byte frame
            // must declare 6 key bytes at indices 4 to 9.
            if (this.nByte != MessageFrame.Length - 1 - 3)
            {
                throw WrongFrameExp;
            }
            this.cryptKey = new byte[this.nByte];
            Array.Copy(MessageFrame, 3 + 1, this.cryptKey, 0, this.nByte);
            this.cryptKey = Enumerable.Reverse(this.cryptKey).ToArray();
        }
    }
}
