/*
 * Builds a bootloader request that carries a key, given as bytes or as ASCII text. It keeps an
 * in-order copy of the key and writes the key into the frame in reverse order.
 */
using System;
using System.Linq;

namespace Rendarel.Modbus
{
    public class CryptKeyDefinitionRequest : BootLoaderMessage
    {
        protected byte nByte;
        protected byte[] cryptKey;

        public byte NByte => nByte;
        public byte[] CryptKey => cryptKey;

        /// <summary>
        /// Leaves the frame unbuilt; the response subclass chains to this constructor.
        /// </summary>
        public CryptKeyDefinitionRequest()
        {

        }

        public CryptKeyDefinitionRequest(string cryptKey) : this(System.Text.Encoding.ASCII.GetBytes(cryptKey))
        {
        }

        public CryptKeyDefinitionRequest(byte[] cryptKey)
        {
            BuildFrame(3 + cryptKey.Length, 9);
            this.nByte = (byte)cryptKey.Length;
            this.cryptKey = new byte[cryptKey.Length];
            Array.Copy(cryptKey, this.cryptKey, cryptKey.Length);
            // Only the local parameter is rebound to a reversed copy, so the caller's array and
            // the stored copy keep the original order.
            cryptKey = Enumerable.Reverse(cryptKey).ToArray();
            // The reversed key starts at frame index 5; for example, key {1,2,3} lands as 3,2,1 at
            // indices 5 to 7.
            Array.Copy(cryptKey, 0, MessageFrame, 4 + 1, cryptKey.Length);
        }

    }
}
