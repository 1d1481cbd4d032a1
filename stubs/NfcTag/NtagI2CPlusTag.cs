/*
 * Stand-in for the controller's NFC tag, an NXP NTAG I2C plus 2k (a device: not rebuilt). It
 * answers the NfcA frames that the phone sends (GET_VERSION, READ, FAST_READ, WRITE, FAST_WRITE,
 * SECTOR_SELECT, PWD_AUTH) from its memory: sector 0 (user pages 04h-E1h, the protection pages
 * E3h-E7h, the configuration and session pages, the SRAM at F0h-FFh) and sector 1 (user pages
 * 00h-FFh). A refused command answers a one-byte NAK; the second SECTOR_SELECT frame gets no
 * answer (the passive ACK), which the phone reports as a failed exchange. The protection set in
 * AUTH0, ACCESS and PT_I2C takes effect when the tag next powers up (comes into the field).
 */
using System;
using System.IO;
using System.Linq;
using Android.Nfc;

namespace NfcTag
{
    /// <summary>
    /// An NTAG I2C plus 2k tag holding a memory image.
    /// </summary>
    public class NtagI2CPlusTag : Tag
    {
        #region Constants

        /// <summary>
        /// The bytes of user memory: sector 0 pages 04h-E1h, then sector 1.
        /// </summary>
        public const int UserMemorySize = 1912;

        private const byte Ack = 0x0A;
        private const byte NakInvalid = 0x00;
        private const byte NakAuthentication = 0x04;
        private const int Auth0Page = 0xE3, AccessPage = 0xE4, PwdPage = 0xE5, PackPage = 0xE6, PtI2CPage = 0xE7;
        private const int SramStart = 0xF0;

        #endregion

        #region Fields

        private readonly byte[][] sectors = { new byte[1024], new byte[1024] };
        private byte sector;
        private bool sectorSelectArmed;
        private bool authenticated;
        private byte auth0 = 0xFF;
        private bool nfcProtected;
        private bool sramProtected;

        #endregion

        #region Constructors

        /// <summary>
        /// A tag with the 7-byte <paramref name="uid"/> whose user memory starts with <paramref name="userMemory"/>;
        /// it leaves the factory unprotected, with the password FFFFFFFFh.
        /// </summary>
        public NtagI2CPlusTag(byte[] uid, byte[] userMemory) : base(uid, "android.nfc.tech.NfcA", "android.nfc.tech.MifareUltralight")
        {
            sectors[0][Auth0Page * 4 + 3] = 0xFF;
            Enumerable.Range(0, 4).ToList().ForEach(i => sectors[0][PwdPage * 4 + i] = 0xFF);
            for (int i = 0; i < userMemory.Length; i++)
                sectors[i < 888 ? 0 : 1][i < 888 ? 16 + i : i - 888] = userMemory[i];
        }

        #endregion

        #region Properties

        /// <summary>
        /// A copy of the user memory.
        /// </summary>
        public byte[] UserMemory => sectors[0].Skip(16).Take(888).Concat(sectors[1]).ToArray();

        #endregion

        #region Methods

        protected override void PowerUp()
        {
            auth0 = sectors[0][Auth0Page * 4 + 3];
            nfcProtected = (sectors[0][AccessPage * 4] & 0x80) != 0;
            sramProtected = (sectors[0][PtI2CPage * 4] & 0x04) != 0;
        }

        protected override void Select()
        {
            sector = 0;
            sectorSelectArmed = false;
            authenticated = false;
        }

        protected override byte[] Answer(byte[] frame)
        {
            if (sectorSelectArmed)
            {
                sectorSelectArmed = false;
                if (frame.Length != 4 || frame[0] >= sectors.Length)
                    return new[] { NakInvalid };
                sector = frame[0];
                throw new IOException("Transceive failed");
            }
            switch (frame[0])
            {
                case 0x60:
                    return new byte[] { 0x00, 0x04, 0x04, 0x05, 0x02, 0x02, 0x15, 0x03 };
                case 0x30:
                    return Read(frame[1], frame[1] + 3);
                case 0x3A:
                    return Read(frame[1], frame[2]);
                case 0xA2:
                    return Write(frame[1], frame.Skip(2).ToArray());
                case 0xA6:
                    return frame[1] == SramStart && frame[2] == 0xFF && sector == 0 ? Write(SramStart, frame.Skip(3).ToArray()) : new[] { NakInvalid };
                case 0xC2:
                    sectorSelectArmed = frame[1] == 0xFF;
                    return new[] { sectorSelectArmed ? Ack : NakInvalid };
                case 0x1B:
                    authenticated = frame.Skip(1).SequenceEqual(Page(0, PwdPage));
                    return authenticated ? Page(0, PackPage).Take(2).ToArray() : new[] { NakAuthentication };
                default:
                    return new[] { NakInvalid };
            }
        }

        private byte[] Read(int first, int last)
        {
            if (last < first || Enumerable.Range(first, last - first + 1).Any(p => !Exists(p) || Locked(p) && nfcProtected))
                return new[] { NakInvalid };
            return Enumerable.Range(first, last - first + 1)
                .SelectMany(p => sector == 0 && (p == PwdPage || p == PackPage) ? new byte[4] : Page(sector, p)).ToArray();
        }

        private byte[] Write(int first, byte[] data)
        {
            int pages = data.Length / 4;
            if (pages == 0 || Enumerable.Range(first, pages).Any(p => !Exists(p) || Locked(p)))
                return new[] { NakInvalid };
            Array.Copy(data, 0, sectors[sector], first * 4, pages * 4);
            return new[] { Ack };
        }

        private byte[] Page(int inSector, int page) => sectors[inSector].Skip(page * 4).Take(4).ToArray();

        /// <summary>
        /// Whether the current sector has the page: all of sector 1; in sector 0 the memory, protection
        /// and configuration pages, the session registers (ECh-EDh) and the SRAM.
        /// </summary>
        private bool Exists(int page) => page <= 0xFF && (sector == 1 || page <= 0xE9 || page == 0xEC || page == 0xED || page >= SramStart);

        /// <summary>
        /// Whether the page needs the password: with AUTH0 at EBh or below, sector 1 and the pages from
        /// AUTH0 on (the SRAM only when PT_I2C protects it), until PWD_AUTH succeeds.
        /// </summary>
        private bool Locked(int page) => !authenticated && auth0 <= 0xEB
            && (sector == 1 || (page >= SramStart ? sramProtected : page >= auth0));

        #endregion
    }
}
