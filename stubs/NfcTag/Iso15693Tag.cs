/*
 * Stand-in for the controller's ISO 15693 NFC tag (a device: not rebuilt). It answers the ISO 15693
 * requests that the phone sends (READ SINGLE BLOCK, WRITE SINGLE BLOCK, READ MULTIPLE BLOCKS) from
 * its memory of four-byte blocks. The request flags say whether a UID follows (addressed) and
 * whether block numbers take two bytes (protocol extension); an answer starts with a flags byte,
 * 00h for success or 01h followed by an error code.
 */
using System;
using System.IO;
using System.Linq;
using Android.Nfc;

namespace NfcTag
{
    /// <summary>
    /// An ISO 15693 tag holding a memory image.
    /// </summary>
    public class Iso15693Tag : Tag
    {
        #region Constants

        private const byte AddressedFlag = 0x20;
        private const byte ProtocolExtensionFlag = 0x08;
        private const byte CommandNotSupported = 0x01;
        private const byte BlockNotAvailable = 0x10;

        #endregion

        #region Fields

        private readonly byte[] uid;
        private readonly byte[] memory;

        #endregion

        #region Constructors

        /// <summary>
        /// A tag with the 8-byte <paramref name="uid"/> whose memory is <paramref name="memory"/> (a whole number of blocks).
        /// </summary>
        public Iso15693Tag(byte[] uid, byte[] memory) : base(uid, "android.nfc.tech.NfcV")
        {
            this.uid = uid;
            this.memory = (byte[])memory.Clone();
        }

        #endregion

        #region Properties

        /// <summary>
        /// A copy of the memory.
        /// </summary>
        public byte[] Memory => (byte[])memory.Clone();

        #endregion

        #region Methods

        protected override byte[] Answer(byte[] frame)
        {
            byte flags = frame[0];
            int at = 2;
            if ((flags & AddressedFlag) != 0)
            {
                if (!frame.Skip(at).Take(8).SequenceEqual(uid))
                    throw new IOException("Transceive failed");
                at += 8;
            }
            int block = frame[at++];
            if ((flags & ProtocolExtensionFlag) != 0)
                block |= frame[at++] << 8;
            switch (frame[1])
            {
                case 0x20:
                    return Read(block, 1);
                case 0x21:
                    if (!Exists(block, 1))
                        return Error(BlockNotAvailable);
                    Array.Copy(frame, at, memory, block * 4, 4);
                    return new byte[] { 0x00 };
                case 0x23:
                    return Read(block, frame[at] + 1);
                default:
                    return Error(CommandNotSupported);
            }
        }

        private byte[] Read(int block, int count) => Exists(block, count)
            ? new byte[] { 0x00 }.Concat(memory.Skip(block * 4).Take(count * 4)).ToArray()
            : Error(BlockNotAvailable);

        private bool Exists(int block, int count) => (block + count) * 4 <= memory.Length;

        private static byte[] Error(byte code) => new byte[] { 0x01, code };

        #endregion
    }
}
