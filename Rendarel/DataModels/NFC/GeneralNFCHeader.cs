/*
 * Parses the fixed 8-byte general NFC header. It first verifies the tail CRC, then reads fields in
 * order while advancing a running offset: a 4-bit version, two 16-bit values and one byte of
 * status flags. Nothing past the flag byte is read; the last two bytes are only used as the CRC.
 */
using Rendarel.Resources;
using ObvaVex;
using System;
using System.Collections;

namespace Rendarel.DataModels.NFC
{
    //typedef struct
    //{
    //	unsigned char nfcTagNdefNdefVersion : 4;
    //	unsigned char nfcTagNdefRendareltionIdentifier : 4;
    //	unsigned short nfcTagNdefUri;
    //	unsigned short nfcTagNdefPayloadLenght;
    //	unsigned char nfcTagNdefWrittenFromRF : 1;
    //	unsigned char nfcTagNdefProcessedByDevice : 1;
    //	unsigned char nfcTagNdefProcessedError : 1;
    //	unsigned char nfcTagNdefSpare : 5;
    //}T_NFC_GENERAL_HEADER;  // 8 Bytes

    public class GeneralNFCHeader
    {
        private const int VersionBitSize = 4;
        private const int VERSION_SIZE = 1;
        private const int IDENTIFIER_SIZE = 2;
        private const int PAYLOAD_LENGHT_SIZE = 2;
        private const int INTERACTION_SECTION_SIZE = 1;
        /// <summary>
        /// Six data bytes (1 version, 2 identifier, 2 payload length, 1 flag byte) plus the 2-byte
        /// tail CRC.
        /// </summary>
        public static int Size => 8;

        public byte Version { get; private set; }
        public uint Identifier { get; private set; }
        public uint PayloadLenght { get; private set; }
        public bool WrittenFromRF { get; private set; }
        public bool ProcessedByDevice { get; private set; }
        public bool ProcessedError { get; private set; }

        public bool TryLoad(byte[] readedBytes, out string error)
        {
            error = null;

            if(!BaseNFCHeader.HasValidTailCrc(readedBytes))
            {
                error = $"{ nameof(GeneralNFCHeader) }: { RendarelStrings.WrongDataCRC }";
                return false;
            }

            var offset = 0;

            // Keeps only the low four bits through the mask (1<<4)-1 = 0x0F, so a first byte of
            // 0x3A gives version 0x0A = 10.
            Version = (byte)(readedBytes[0] & ((1 << VersionBitSize) - 1));
            offset += VERSION_SIZE;

            Identifier = BitConverter.ToUInt16(readedBytes.Slice(offset, IDENTIFIER_SIZE), 0);
            offset += IDENTIFIER_SIZE;

            PayloadLenght = BitConverter.ToUInt16(readedBytes.Slice(offset, PAYLOAD_LENGHT_SIZE), 0);
            offset += PAYLOAD_LENGHT_SIZE;

            // BitArray indexes a byte from its least significant bit. Bit 0 is WrittenFromRF, bit
            // 1 is ProcessedByDevice and bit 2 is ProcessedError; the upper five bits are ignored.
            var bits = new BitArray(readedBytes.Slice(offset, INTERACTION_SECTION_SIZE));
            offset += INTERACTION_SECTION_SIZE;

            int bitOffset = 0;
            WrittenFromRF = bits[bitOffset++];
            ProcessedByDevice = bits[bitOffset++];
            ProcessedError = bits[bitOffset];

            return true;
        }
    }
}
