/*
 * Adds ISO 15693 block access to Android's NfcV technology. ReadEEPROM issues read-multiple-block
 * requests in chunks that never cross a 32-block boundary, and WriteEEPROM writes four-byte blocks
 * one at a time through WriteBlock. Each frame is the default flags byte, a command code, the two
 * low bytes of the block number and any payload. A reply whose first byte is zero counts as
 * success, and anything else is retried up to MAXIMUM_RETRY times before an exception is thrown.
 */
using Android.Nfc.Tech;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Mobile.NFC.Extensions
{
    /// <summary>
    /// NfcV extensions.
    /// </summary>
    public static class NfcVExtensions
    {
        public const byte CC_READ_SINGLE_BLOCK = 0x20;
        public const byte CC_WRITE_SINGLE_BLOCK = 0x21;
        public const byte CC_READ_MULTIPLE_BLOCK = 0x23;
        public const byte CC_GET_SYS_INFO = 0x2B;
        public const byte RESPONSE_ERROR_COMMAND_UNKNOWN = 0x02;
        public const byte RESPONSE_ERROR_OPTION_UNSUPPORTED = 0x03;
        public const byte RESPONSE_ERROR_NO_INFO = 0x0F;
		public const byte RESPONSE_ERROR_BLOCK_NOTAVAIL = 0x10;
		public const byte RESPONSE_ERROR_BLOCK_ALREADY_LOCKED = 0x11;
		public const byte RESPONSE_ERROR_BLOCK_LOCKED = 0x12;
		public const byte RESPONSE_ERROR_BLOCK_CANNOT_PROGRAMMED = 0x13;
		public const byte RESPONSE_ERROR_BLOCK_CANNOT_LOCKED = 0x14;
        public const byte RESPONSE_ERROR_BLOCK_READ_PROTECTED = 0x15;
        /// <summary>
        /// OFLAG_DEFAULT = 0x0A
        /// </summary>
        public const byte OFLAG_DEFAULT = 0x0A;
        /// <summary>
        /// BLOCK_SIZE = 4
        /// </summary>
        public const int BLOCK_SIZE = 4;
        /// <summary>
        /// BLOCKS_ALIGNMENT = 32
        /// </summary>
        public const byte BLOCKS_ALIGNMENT = 32;
        /// <summary>
        /// MAXIMUM_RETRY = 5
        /// </summary>
        public const int MAXIMUM_RETRY = 5;

        /// <summary>
        /// Gets the block number.
        /// </summary>
        /// <returns>The block number.</returns>
        /// <param name="byteOffset">Byte offset.</param>
        public static int GetBlockNumber(int byteOffset)
        {
            // Four bytes per block with no header offset, unlike NTAGI2C.GetPageAddress: byte
            // offset 10 is block 2.
            return byteOffset / 4;
        }

        /// <summary>
        /// Reads the EEPROM.
        /// </summary>
        /// <returns>The EEPROM.</returns>
        /// <param name="nfcv">Nfcv.</param>
        /// <param name="startBlock">Start block.</param>
        /// <param name="blocksCount">Blocks count.</param>
        /// <param name="onProgress">On progress.</param>
        public static byte[] ReadEEPROM(this NfcV nfcv, int startBlock, int blocksCount, Action<int> onProgress = null)
        {
            int blocks = blocksCount;
            int retryCount = 0;
            List<byte> NDEF_Data = new List<byte>();

            // The loop ends when all blocks are read or after MAXIMUM_RETRY consecutive failures,
            // since retryCount resets on each success; a blocksCount of zero or less returns an
            // empty array.
            while (blocks > 0 && retryCount < MAXIMUM_RETRY)
            {
                byte TM;

                // TM is this request's block count minus one, chosen so that a chunk never crosses
                // a multiple of 32: startBlock 0 with 40 blocks reads 32 (TM 31), then startBlock
                // 32 with 8 left reads 8 (TM 7).
                if (startBlock % BLOCKS_ALIGNMENT == 0 && blocks > BLOCKS_ALIGNMENT)
                {
                    TM = BLOCKS_ALIGNMENT - 1;
                }
                else
                {
                    // An unaligned start is cut at the next boundary: startBlock 30 with 10 blocks
                    // gives TM = 32 - 30 - 1 = 1, which reads blocks 30 and 31.
                    if (startBlock % BLOCKS_ALIGNMENT + blocks > BLOCKS_ALIGNMENT)
                        TM = (byte)(BLOCKS_ALIGNMENT - startBlock % BLOCKS_ALIGNMENT - 1);
                    else
                        TM = (byte)(blocks - 1);
                }

                // Only the two low bytes of the block number are sent, in BitConverter's machine
                // order, which puts the low byte first on a little-endian device.
                byte[] startBlockBytes = BitConverter.GetBytes(startBlock);
                byte[] packet = { OFLAG_DEFAULT, CC_READ_MULTIPLE_BLOCK, startBlockBytes[0], startBlockBytes[ 1], TM };
                // Exceptions from Transceive are not caught here and end the read without a retry.
                byte[] response = nfcv.Transceive(packet);
                if(response.Length > 0 && response[0] == (byte)0)
                {
                    retryCount = 0;
                    startBlock += TM + 1;
                    blocks -= TM + 1;
                    // The status byte is dropped, so only block data accumulates, and progress
                    // reports the byte count so far.
                    NDEF_Data.AddRange(response.Skip(1));

                    if(onProgress != null)
                    {
                        onProgress(NDEF_Data.Count);
                    }
                }
                else
                {
                    retryCount++;
                }
            }

			// Running out of retries discards the data already read and throws.
			if (retryCount == MAXIMUM_RETRY)
            {
                throw new Exception(Resources.MobileStrings.MaxRetryException);
            }

			return NDEF_Data.ToArray();
        }

        /// <summary>
        /// Writes the EEPROM.
        /// </summary>
        /// <param name="nfcv">Nfcv.</param>
        /// <param name="startBlock">Start block.</param>
        /// <param name="data">Data.</param>
        /// <param name="onProgress">On progress.</param>
        public static void WriteEEPROM(this NfcV nfcv, int startBlock, byte[] data, Action<int> onProgress = null)
        {
            // Trailing bytes beyond a multiple of four are not written: 10 bytes write two blocks.
            int blocks = data.Length / 4;

            for (int block = startBlock; block < startBlock + blocks; block++)
            {
                byte[] tmp = new byte[4];
                Array.Copy(data, (block - startBlock) * BLOCK_SIZE, tmp, 0, BLOCK_SIZE);
                nfcv.WriteBlock(block, tmp);
                // Progress is the number of bytes written so far, for example 8 after the second
                // block.
                if (onProgress != null) onProgress(((block - startBlock) + 1) * BLOCK_SIZE);
            }
        }

        /// <summary>
        /// Writes the block.
        /// </summary>
        /// <param name="nfcv">Nfcv.</param>
        /// <param name="blockAddress">Block address.</param>
        /// <param name="data">Data.</param>
        public static void WriteBlock(this NfcV nfcv, int blockAddress, byte[] data)
        {
            // Exactly four bytes are required, unlike NTAGI2C.Write, which ignores extra bytes.
            if (data.Length != BLOCK_SIZE)
            {
                throw new Exception(string.Format(Resources.MobileStrings.WrongLengthException, BLOCK_SIZE));
            }

            int retryCount;
            // Up to five attempts are made; a reply whose first byte is zero breaks out with
            // retryCount below MAXIMUM_RETRY, so reaching the limit means every attempt failed,
            // and exceptions from Transceive escape without a retry.
            for (retryCount = 0; retryCount < MAXIMUM_RETRY; retryCount++)
            { 
                byte[] addressBytes = BitConverter.GetBytes(blockAddress);
                byte[] packet = { OFLAG_DEFAULT, CC_WRITE_SINGLE_BLOCK, addressBytes[0], addressBytes[1],
                    data[0], data[1], data[2], data[3] };
				byte[] response = nfcv.Transceive(packet);
				// if operation succeeded.
                if(response.Length > 0 && response[0] == (byte)0)
                {
                    break;
                }
            }

            if (retryCount == MAXIMUM_RETRY)
            {
                throw new Exception(Resources.MobileStrings.MaxRetryException);
            }
        }
    }
}
