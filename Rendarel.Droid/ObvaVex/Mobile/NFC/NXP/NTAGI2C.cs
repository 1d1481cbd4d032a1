/*
 * Drives a dual-interface tag through Android's MifareUltralight technology. Get probes the chip
 * with a version request and, for the three supported product kinds, returns an unconnected
 * wrapper whose Product and SRAMSector steer every later call. Almost every operation first calls
 * SectorSelect, which sends the two-step sector switch only when the cached currentSector differs,
 * then issues raw READ, WRITE, FAST_READ or FAST_WRITE frames and keeps the last frame and reply
 * in Command and Answer. FixPageAddress remaps pages above the first sector's user area into a
 * sector-in-high-byte form, and WriteEEPROM and ReadEEPROM split that back into a sector and an
 * 8-bit page. The password helpers read and write the AUTH0, ACCESS, PT_I2C and password pages in
 * sector 0, and GetProtectionPlus maps their bits onto the AuthStatus values that Auth acts on.
 */
using Android.Nfc;
using Android.Nfc.Tech;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ObvaVex.Mobile.NFC.NXP
{
    /// <summary>
    /// Wrapper for NTAGI2C class, extending MifareUltralight class.
    /// </summary>
    public class NTAGI2C : ITagTechnology, IDisposable
    {
        /// <summary>
        /// Underlying MifareUltralight technology.
        /// </summary>
        private MifareUltralight _this = null;

        /// <summary>
        /// Sector the tag was last switched to by SectorSelect, so repeated calls for the same
        /// sector skip the radio exchange; Connect and Close reset it to 0 because a fresh
        /// connection is taken to start in sector 0.
        /// </summary>
        private byte currentSector;
        /// <summary>
        /// Timeout used only for the second, data-carrying frame of SectorSelect; the constructor
        /// sets it to DEFAULT_COMMAND_TIMEOUT and nothing shown changes it.
        /// </summary>
        private int sectorSelectTimeout;

        /// <summary>
        /// DEFAULT_COMMAND_TIMEOUT
        /// </summary>
        public const int DEFAULT_COMMAND_TIMEOUT = 20;

        /// <summary>
        /// USER_MEMORY_OFFSET
        /// </summary>
        public const int USER_MEMORY_OFFSET = 0x04;

        /// <summary>
        /// FIRST_SECTOR_MEMORY_SIZE
        /// </summary>
        public const int FIRST_SECTOR_MEMORY_SIZE = 1004;

        /// <summary>
        /// SRAM_SIZE
        /// </summary>
        public const int SRAM_SIZE = 64;

        /// <summary>
        /// BLOCK_SIZE
        /// </summary>
        public const int BLOCK_SIZE = 4;

        /// <summary>
        /// First user memory page of sector 0.
        /// </summary>
        public const int S0_USER_MEMORY_START = 0x04;

        /// <summary>
        /// Last user memory page of sector 0.
        /// </summary>
        public const int S0_USER_MEMORY_END = 0xE1;

        /// <summary>
        /// First user memory page of sector 1.
        /// </summary>
        public const int S1_USER_MEMORY_START = 0x00;

        /// <summary>
        /// Last user memory page of sector 1.
        /// </summary>
        public const int S1_USER_MEMORY_END = 0xFF;

        /// <summary>
        /// INVALID_TRANSFER = 0x04
        /// </summary>
        public const byte INVALID_TRANSFER = 0x04;

        /// <summary>
        /// Gets the Maximum Transceive Length.
        /// </summary>
        /// <value>The maximum transceive length.</value>
        public int MaxTransceiveLength
        {
            get
            {
                // Returns 0 after Dispose has cleared the wrapped technology, instead of
                // dereferencing null.
                if (_this == null) return 0;
                return _this.MaxTransceiveLength;
            }
        }

        /// <summary>
        /// Answer
        /// </summary>
        public byte[] Answer { get; private set; }

        /// <summary>
        /// Command
        /// </summary>
        public byte[] Command { get; private set; }

        /// <summary>
        /// Type of the product.
        /// </summary>
        public NTAGProduct Product { get; private set; }

        /// <summary>
        /// ID of SRAM sector.
        /// </summary>
        public byte SRAMSector { get; private set; }

        /// <summary>
        /// Get a new instance of NTAGI2C from nfc tag.
        /// </summary>
        /// <param name="tag">Tag.</param>
        public static NTAGI2C Get(Tag tag)
        {
            // Get probes through its own MifareUltralight handle and closes it again, so the
            // returned NTAGI2C is not connected and the caller must call Connect.
            MifareUltralight mifareUltralight = MifareUltralight.Get(tag);
            mifareUltralight.Timeout = DEFAULT_COMMAND_TIMEOUT;

            byte Packet;
            try
            {
                mifareUltralight.Connect();
                Packet = 0x60;

                // NTAGVersion parses the raw version reply, and its Product compares it with known
                // signatures; a reply shorter than eight bytes makes the constructor throw, which
                // reaches the catch below and yields null.
                NTAGProduct product = new NTAGVersion(mifareUltralight.Transceive(new byte[] { Packet })).Product;
                mifareUltralight.Close();

                switch (product)
                {
                    case NTAGProduct.NTAG_I2C_1k:
                    case NTAGProduct.NTAG_I2C_2k:
                    case NTAGProduct.NTAG_I2C_2k_Plus:
                        NTAGI2C ntag = new NTAGI2C(tag);
                        ntag.Product = product;
                        // The 2k variant keeps its SRAM in sector 1, while 1k and 2k Plus keep it
                        // in sector 0; ReadSRAMBlock and WriteSRAMBlock switch to this sector
                        // before touching pages 0xF0 to 0xFF.
                        ntag.SRAMSector = (byte)(ntag.Product == NTAGProduct.NTAG_I2C_2k ? 0x01 : 0x00);
                        return ntag;
                    default:
                        // Every other product value, including Unknown and the MTAG kinds, falls
                        // through to return null.
                        break;
                }
            }
            catch
            {
                // Any failure during probing, such as a lost tag, closes the probe connection and
                // also ends in null rather than an exception.
                mifareUltralight.Close();
            }

            return null;
        }

        /// <summary>
        /// Gets the page address from byte offset.
        /// </summary>
        /// <returns>The page address.</returns>
        public static int GetPageAddress(int byteOffset)
        {
            // Four bytes per page after four header pages: byte offset 10 maps to page 4 + 10 / 4
            // = 6.
            return USER_MEMORY_OFFSET + (byteOffset / BLOCK_SIZE);
        }

        /// <summary>
        /// Gets the blocks absolute address from byte offset.
        /// </summary>
        /// <param name="byteOffset">Byte offset (absolute).</param>
        /// <param name="bytesCount">Bytes count.</param>
        /// <param name="startBlock">Start block.</param>
        /// <param name="endBlock">End block.</param>
        public static void GetBlocksAbsoluteAddress(int byteOffset, int bytesCount, out int startBlock, out int endBlock)
        {
            // Rounds the byte range out to whole pages: the start's misalignment is added to the
            // count, the count is rounded up to a multiple of four, and endBlock is inclusive. For
            // byteOffset 6 and bytesCount 5, startBlock is 4 + 1 = 5, the count grows to 7 and
            // then 8, and endBlock is 5 + 2 - 1 = 6.
            startBlock = USER_MEMORY_OFFSET + (byteOffset / BLOCK_SIZE);
            if (byteOffset % BLOCK_SIZE != 0) bytesCount += byteOffset % BLOCK_SIZE;
            if (bytesCount % BLOCK_SIZE != 0) bytesCount += BLOCK_SIZE - (bytesCount % BLOCK_SIZE);

            endBlock = startBlock + (bytesCount / BLOCK_SIZE) - 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NTAGI2C"/> class.
        /// </summary>
        /// <param name="tag">Tag.</param>
        public NTAGI2C(Tag tag)
        {
            // The constructor does not connect; Connect must be called before any command is sent.
            _this = MifareUltralight.Get(tag);
            sectorSelectTimeout = DEFAULT_COMMAND_TIMEOUT;

            _this.Timeout = DEFAULT_COMMAND_TIMEOUT;
            currentSector = 0x00;
        }

        /// <summary>
        /// Waits for a read operation from RF interface during a timeout.
        /// </summary>
        /// <param name="timeoutMS">Timeout in milliseconds.</param>
        public async Task WaitForI2CRead(int timeoutMS)
        {
            try
            {
                // The wait is a plain delay of timeoutMS with no register polled; the catch only
                // rethrows.
                await Task.Delay(timeoutMS);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Waits for a write operation from RF interface during a timeout.
        /// </summary>
        /// <param name="timeoutMS">Timeout in milliseconds.</param>
        public async Task WaitForI2CWrite(int timeoutMS)
        {
            try
            {
                // Same as WaitForI2CRead: a fixed delay with nothing polled.
                await Task.Delay(timeoutMS);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Changes NTAG I2C sector if needed.
        /// </summary>
        /// <param name="sector">Sector.</param>
        public void SectorSelect(byte sector)
        {
            byte Packet;

            // Relies on currentSector alone; the tag is not asked which sector it is in.
            if (currentSector == sector)
            {
                return;
            }
            else
            {
                Packet = 0xC2;
                Command = new byte[] { Packet, 0xFF };
                // First frame of the two-step switch; if it throws, the exception propagates and
                // currentSector keeps its old value.
                _this.Transceive(Command);

                Command = new byte[] { sector, 0, 0, 0 };
                _this.Timeout = sectorSelectTimeout;
                try
                {
                    // The second frame carries the sector number padded to four bytes, and its
                    // exception is swallowed as the note below explains.
                    _this.Transceive(Command);
                }
                catch (Exception)
                {
                    // Accept this exception, as sector change is acknowledged by purposely invalid answer.
                }
                // Restores the default timeout for the commands that follow.
                _this.Timeout = DEFAULT_COMMAND_TIMEOUT;

                // Recorded even when the second frame threw, because that failure is the expected
                // acknowledgement.
                currentSector = sector;
            }
        }

        /// <summary>
        /// FAST_WRITE
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="startAddress">Start address.</param>
        /// <param name="endAddress">End address.</param>
        public void FastWrite(byte[] data, byte startAddress, byte endAddress)
        {
            byte Packet;

            // The reply is not stored, so callers that read Answer after FastWrite see an empty
            // array rather than an earlier reply.
            Answer = new byte[] { };
            Packet = 0xA6;

            // The frame is opcode, first page, last page, then the payload copied unchanged.
            Command = new byte[3 + data.Length];
            Command[0] = Packet;
            Command[1] = startAddress;
            Command[2] = endAddress;

            System.Array.Copy(data, 0, Command, 3, data.Length);
            // A longer 500 ms timeout covers the multi-page transfer, and the default is restored
            // once Transceive returns.
            _this.Timeout = 500;
            _this.Transceive(Command);
            _this.Timeout = DEFAULT_COMMAND_TIMEOUT;
        }

        /// <summary>
        /// WRITE
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="blockNr">Block nr.</param>
        public void Write(byte[] data, byte blockNr)
        {
            byte Packet;

            Answer = new byte[] { };
            Packet = 0xA2;

            // The frame is opcode, page, then the first four bytes of data; extra bytes are
            // ignored, and fewer than four make the indexing throw.
            Command = new byte[6];
            Command[0] = Packet;
            Command[1] = blockNr;
            Command[2] = data[0];
            Command[3] = data[1];
            Command[4] = data[2];
            Command[5] = data[3];

            _this.Transceive(Command);
        }

        /// <summary>
        /// FAST_READ
        /// </summary>
        /// <param name="startAddr">Start adress.</param>
        /// <param name="endAddr">End adress.</param>
        public byte[] FastRead(byte startAddr, byte endAddr)
        {
            byte Packet;
            Packet = 0x3A;

            Command = new byte[] { Packet, startAddr, endAddr };
            // Uses the same 500 ms timeout as FastWrite for the multi-page reply, then restores
            // the default.
            _this.Timeout = 500;
            Answer = _this.Transceive(Command);
            _this.Timeout = DEFAULT_COMMAND_TIMEOUT;

            return Answer;
        }

        /// <summary>
        /// READ
        /// </summary>
        /// <param name="blockNr">Block nr.</param>
        public byte[] Read(byte blockNr)
        {
            byte Packet;
            Packet = 0x30;

            // The reply is returned as-is with no length check; GetConfigRegister and
            // GetSessionRegister index straight into it.
            Command = new byte[] { Packet, blockNr };
            Answer = _this.Transceive(Command);

            return Answer;
        }

        /// <summary>
        /// Reads the SRAM block.
        /// </summary>
        /// <returns>The SRAM block.</returns>
        public byte[] ReadSRAMBlock()
        {
            Answer = new byte[] { };

            // Switches to the product's SRAM sector, which Get set to 1 for 2k and to 0 otherwise.
            SectorSelect(SRAMSector);
            // Pages 0xF0 to 0xFF are 16 pages of four bytes, which matches SRAM_SIZE of 64.
            Answer = FastRead(0xF0, 0xFF);

            return Answer;
        }

        /// <summary>
        /// Gets the version of NTAGI2C.
        /// </summary>
        /// <returns>The GetVersion.</returns>
        public byte[] GetVersion()
        {
            byte Packet;
            Packet = 0x60;

            // The same one-byte request Get uses to identify the product; here the raw reply is
            // returned unparsed.
            Command = new byte[] { Packet };
            Answer = _this.Transceive(Command);

            return Answer;
        }

        /// <summary>
        /// Authenticates with a password on NTAGI2C.
        /// </summary>
        /// <returns>The tag answer.</returns>
        public byte[] PwdAuth(byte[] pwd)
        {
            byte Packet;
            Packet = 0x1B;

            // Only the first four bytes of pwd are sent; the raw reply is returned, and Auth
            // treats a reply shorter than two bytes as failure.
            Command = new byte[] { Packet, pwd[0], pwd[1], pwd[2], pwd[3] };
            Answer = _this.Transceive(Command);

            return Answer;
        }

        /// <summary>
        /// Gets the Session Registers from NTAGI2C.
        /// </summary>
        /// <returns>The session registers.</returns>
        public byte[] GetSessionRegisters()
        {
            // Session registers are at page 0xEC of sector 0 on 1k and 2k Plus, and at page 0xF8
            // of sector 3 on every other product.
            if (Product == NTAGProduct.NTAG_I2C_1k || Product == NTAGProduct.NTAG_I2C_2k_Plus)
            {
                SectorSelect(0x00);
                return Read(0xEC);
            }
            else
            {
                SectorSelect(0x03);
                return Read(0xF8);
            }
        }

        /// <summary>
        /// Gets the Config Registers from NTAGI2C.
        /// </summary>
        /// <returns>The config registers.</returns>
        public byte[] GetConfigRegisters()
        {
            // Config registers are always at page 0xE8 and only the sector depends on the product;
            // any product other than 1k, 2k or 2k Plus throws IOException before a read is sent.
            if (Product == NTAGProduct.NTAG_I2C_1k || Product == NTAGProduct.NTAG_I2C_1k || Product == NTAGProduct.NTAG_I2C_2k_Plus)
            {
                SectorSelect(0x00);
            }
            else if (Product == NTAGProduct.NTAG_I2C_2k)
            {
                SectorSelect(0x01);
            }
            else
            {
                throw new IOException();
            }
            return Read(0xE8);
        }

        /// <summary>
        /// Gets a Config Register from NTAGI2C.
        /// </summary>
        /// <returns>The config register.</returns>
        /// <param name="offset">Offset for register.</param>
        public byte GetConfigRegister(CR_Offset offset)
        {
            // Reads the whole register page again on every call and picks one byte by the enum's
            // numeric value.
            return GetConfigRegisters()[(byte)offset];
        }

        /// <summary>
        /// Gets a Session Register from NTAGI2C.
        /// </summary>
        /// <returns>The session register.</returns>
        /// <param name="offset">Offset for register.</param>
        public byte GetSessionRegister(SR_Offset offset)
        {
            // Each call is a separate read of the session page, selected again through
            // SectorSelect.
            return GetSessionRegisters()[(byte)offset];
        }

        /// <summary>
        /// Writes the config registers.
        /// </summary>
        /// <param name="NC_R">NC_R.</param>
        /// <param name="LD_R">LD_R.</param>
        /// <param name="SM_R">SM_R.</param>
        /// <param name="WD_LS_R">WD_LS_R.</param>
        /// <param name="WD_MS_R">WD_MS_R.</param>
        /// <param name="I2C_CLOCK_STR">I2C_CLOCK_STR.</param>
        public void WriteConfigRegisters(byte NC_R, byte LD_R, byte SM_R, byte WD_LS_R, byte WD_MS_R, byte I2C_CLOCK_STR)
        {
            // The same four-byte buffer is refilled for the second page, which works because Write
            // copies the bytes into a new Command frame before sending.
            var data = new byte[4];

            if (Product == NTAGProduct.NTAG_I2C_1k || Product == NTAGProduct.NTAG_I2C_1k || Product == NTAGProduct.NTAG_I2C_2k_Plus)
            {
                SectorSelect(0x00);
            }
            else if (Product == NTAGProduct.NTAG_I2C_2k)
            {
                SectorSelect(0x01);
            }
            else
            {
                throw new IOException();
            }

            // The six values are packed in order across two pages: four go into 0xE8, the last two
            // go into the first bytes of 0xE9, and the remaining two bytes of 0xE9 are written as
            // zero.
            data[0] = NC_R;
            data[1] = LD_R;
            data[2] = SM_R;
            data[3] = WD_LS_R;

            Write(data, 0xE8);

            data[0] = WD_MS_R;
            data[1] = I2C_CLOCK_STR;
            data[2] = 0x00;
            data[3] = 0x00;

            Write(data, 0xE9);
        }

        /// <summary>
        /// Writes the EEPROM.
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="onProgress">On progress.</param>
        public void WriteEEPROM(byte[] data, Action<int> onProgress = null)
        {
            // The numeric value of Product serves as the byte-capacity limit and is checked before
            // anything is written.
            if (data.Length > (int)Product)
            {
                throw new IOException(Resources.MobileStrings.DataTooLongException);
            }

            // Writing always starts at the first user page, so the data lands from byte offset 0
            // of user memory.
            int startAddr = USER_MEMORY_OFFSET;
            WriteEEPROM(startAddr, data, onProgress);
        }

        /// <summary>
        /// Writes the EEPROM.
        /// </summary>
        /// <param name="startPageAddr">Start page address.</param>
        /// <param name="data">Data.</param>
        /// <param name="onProgress">On progress.</param>
        public void WriteEEPROM(int startPageAddr, byte[] data, Action<int> onProgress = null)
        {
            // Start and end pages are remapped into sector-in-high-byte form; FixPageAddress
            // throws NotSupportedException for every product except 2k Plus, so this overload only
            // proceeds on that variant.
            int startAddr = FixPageAddress(startPageAddr, true);
            // pageCount counts whole pages: for 16 bytes starting at page 0xE0, endAddr is
            // FixPageAddress(0xE3) = 0x101.
            int pageCount = data.Length / 4;
            int endAddr = FixPageAddress(startPageAddr + pageCount - 1, true);

            // A high byte above 0x01 means sector 2 or later and is rejected; sectors 0 and 1
            // pass.
            if ((startAddr & 0xFF00) > 0x100 || (endAddr & 0xFF00) > 0x100)
            {
                throw new FormatException(Resources.MobileStrings.SectorNotSupportedException);
            }

            if (data.Length > (int)Product)
            {
                throw new IOException(Resources.MobileStrings.DataTooLongException);
            }

            // Checks that the data fits between the start page and the capacity limit: starting at
            // page 8 with 20 bytes needs (8 - 4) × 4 + 20 = 36 bytes.
            if (((startPageAddr - USER_MEMORY_OFFSET) * BLOCK_SIZE) + data.Length > (int)Product)
            {
                throw new IOException(Resources.MobileStrings.PageFaultException);
            }

            // page holds the sector in its high byte and the page within that sector in its low
            // byte, so 0x101 is sector 1, page 1.
            int page = startAddr;

            for (int i = 0; i < data.Length; i += BLOCK_SIZE)
            {
                byte[] data_tmp = data.Slice(i, BLOCK_SIZE);
                byte sector = (byte)((page & 0xFF00) >> 8);
                byte addr = (byte)(page & 0xFF);

                SectorSelect(sector);
                Write(data_tmp, addr);

                // Advancing through the relative form turns 0xE1 + 1 = 0xE2 into 0x100 (sector 1,
                // page 0), while pages already in sector 1 just increment.
                page = FixPageAddress(page + 1, false);
            }

            // Leaves the tag in sector 0 after the loop, which also leaves currentSector at 0.
            SectorSelect(0x00);
        }

        /// <summary>
        /// Reads the EEPROM.
        /// </summary>
        /// <returns>The EEPROM.</returns>
        /// <param name="absStart">Absolute start address.</param>
        /// <param name="absEnd">Absolute end address.</param>
        /// <param name="onProgress">On progress.</param>
        public byte[] ReadEEPROM(int absStart, int absEnd, Action<int> onProgress = null)
        {
            // Pages per FAST_READ come from the transceive limit minus two bytes of overhead: a
            // limit of 64 gives (64 - 2) / 4 = 15 pages.
            int pages = (_this.MaxTransceiveLength - 2) / 4;
            // Both bounds are inclusive absolute pages remapped as in WriteEEPROM, and
            // FixPageAddress throws for every product except 2k Plus.
            int startAddr = FixPageAddress(absStart, true);
            int endAddr = FixPageAddress(absEnd, true);

            int page = startAddr;
            System.Collections.Generic.List<byte> NDEF_Data = new System.Collections.Generic.List<byte>();

            while (page <= endAddr)
            {
                // Proposed last page of this chunk, clamped to endAddr so that no page beyond the
                // requested range is read.
                int readP = FixPageAddress(page + pages - 1, false);
                if (readP > endAddr) readP = endAddr;

                // A chunk may not span two sectors, and on 2k Plus it is cut at
                // S0_USER_MEMORY_END. With 15 pages per chunk, page 0xD8 proposes 0xE6, which
                // remaps to 0x104 in sector 1, so the chunk is cut to 0xD8 through 0xE1.
                if ((page & 0xFF00) != (readP & 0xFF00))
                {
                    if (Product != NTAGProduct.NTAG_I2C_2k_Plus)
                        throw new NotSupportedException($"{Product} TAG type is not supported.");

                    else
                        readP = S0_USER_MEMORY_END; // Max page that can be read together.
                }

                // The sector is the high byte of page, and only the low bytes of page and readP go
                // into the frame.
                SectorSelect((byte)((page & 0xFF00) >> 8));
                byte[] FastReadBuffer = FastRead((byte)(page & 0xFF), (byte)(readP & 0xFF));
                NDEF_Data.AddRange(FastReadBuffer);

                if (onProgress != null)
                {
                    // Progress reports the total number of bytes collected so far, not pages.
                    onProgress(NDEF_Data.Count);
                }

                // The next chunk starts just after readP, remapped so that 0xE1 + 1 continues at
                // 0x100.
                page = FixPageAddress(readP + 1, false);
            }

            // Returns to sector 0, as WriteEEPROM does.
            SectorSelect(0x00);

            return NDEF_Data.ToArray();
        }

        /// <summary>
        /// Writes the SRAM block.
        /// </summary>
        /// <param name="data">Data.</param>
        public void WriteSRAMBlock(byte[] data)
        {
            byte[] blockData = new byte[4];
            int block = 0;
            // Switches to the SRAM sector once, since all of the SRAM pages below lie in that
            // sector.
            SectorSelect(SRAMSector);

            if (Product == NTAGProduct.NTAG_I2C_1k || Product == NTAGProduct.NTAG_I2C_2k_Plus)
            {
                // On 1k and 2k Plus the whole buffer goes out in one FAST_WRITE over pages 0xF0 to
                // 0xFF, passed unchanged and without padding.
                FastWrite(data, 0xF0, 0xFF);
            }
            else if (Product == NTAGProduct.NTAG_I2C_1k)
            {
                int SRAMpage = 0xF0;
                for (int address = 0; address < 16; address++)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        if (block < data.Length) blockData[i] = data[block++];
                        else blockData[i] = 0x00;
                    }
                    _this.WritePage(SRAMpage + address, blockData);
				}
            }
            else
            {
                // Here the 16 SRAM pages are written one at a time, and block walks through data
                // across pages. Bytes beyond 64 are not written and shorter data is padded with
                // 0x00: 10 bytes fill 0xF0, 0xF1 and the first two bytes of 0xF2, with zeros
                // after.
                for (byte address = 0; address < 16; address++)
                {
                    for (byte i = 0; i < 4; i++)
                    {
                        if (block < data.Length) blockData[i] = data[block++];
                        else blockData[i] = 0x00;
                    }
                    Write(blockData, (byte)(0xF0 + address));
                }
            }
        }

        /// <summary>
        /// Obtains the auth status of the tag.
        /// </summary>
        /// <returns>The auth status.</returns>
        public AuthStatus ObtainAuthStatus()
        {
            // Only 1k and 2k Plus are checked; other products report Unknown without any tag
            // access.
            if (Product == NTAGProduct.NTAG_I2C_1k || Product == NTAGProduct.NTAG_I2C_2k_Plus)
                return GetProtectionPlus();

            else
                return AuthStatus.Unknown;
        }

        /// <summary>
        /// Authenticates specified pwd.
        /// </summary>
        /// <returns>The result.</returns>
        /// <param name="pwd">Password.</param>
        /// <param name="authStatus">Auth status.</param>
        public bool Auth(byte[] pwd, AuthStatus authStatus)
        {
            // Contraprotected, which GetProtectionPlus returns when AUTH0 is above 0xEB, leads to
            // ProtectPlus with pwd and protection starting at Capability_Container.
            if (authStatus == AuthStatus.Contraprotected)
            {
                ProtectPlus(pwd, NTAGI2CRegister.Capability_Container);
            }
            else if (authStatus == AuthStatus.Protected)
            {
                // Protected leads to UnprotectPlus instead; neither branch catches exceptions, so
                // failures there propagate rather than returning false.
                UnprotectPlus();
            }
            else if (authStatus == AuthStatus.PasswordProtected || authStatus == AuthStatus.Weakprotected || authStatus == AuthStatus.Permanent || authStatus == AuthStatus.HighSecurity)
            {
                try
                {
                    // For the four password states, a PwdAuth reply shorter than two bytes or any
                    // exception, including NotPlusTagException, yields false.
                    if (AuthenticatePlus(pwd).Length < 2)
                        return false;
                }
                catch (Exception)
                {
                    return false;
                }
            }

            // Reached after a successful protect, unprotect or authentication, and also, without
            // touching the tag, for any status not listed above, such as Unknown.
            return true;
        }

        /// <summary>
        /// Authenticates application.
        /// </summary>
        /// <returns>The Plus.</returns>
        /// <param name="pwd">Pwd.</param>
        public byte[] AuthenticatePlus(byte[] pwd)
        {
            // Only 1k and 2k Plus pass; NTAGVersion reports 1k Plus chips as NTAG_I2C_1k, so they
            // pass too.
            if (Product != NTAGProduct.NTAG_I2C_1k && Product != NTAGProduct.NTAG_I2C_2k_Plus)
                throw new Exceptions.NotPlusTagException(Resources.MobileStrings.AuthOperationNotSupportedException);

            return PwdAuth(pwd);
        }

        /// <summary>
        /// Protects the tag.
        /// </summary>
        /// <param name="pwd">Password.</param>
        /// <param name="startAddr">Start address.</param>
        public void ProtectPlus(byte[] pwd, NTAGI2CRegister startAddr)
        {
            var data = new byte[4];

            if (Product != NTAGProduct.NTAG_I2C_1k && Product != NTAGProduct.NTAG_I2C_2k_Plus)
                throw new Exception(Resources.MobileStrings.AuthOperationNotSupportedException);

            // All of the protection pages written below are in sector 0.
            SectorSelect(0x00);

            //Writing PWD to the PT register
            Write(pwd, 0xE5);

            //Configuring access rights - Requirement for write
            byte ACCESS = 0x00;
            const byte NFCPROT = 0x00;

            // ACCESS ends as 0x80: XOR with 0x80 sets the top bit, and XOR with 0 and OR with
            // NFCPROT (0) change nothing.
            ACCESS ^= 0x80;
            ACCESS ^= 0;
            ACCESS |= NFCPROT;

            data[0] = ACCESS;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x00;
            // An ACCESS first byte of 0x80 together with PT_I2C bit 0x04 below is the combination
            // GetProtectionPlus reports as HighSecurity.
            Write(data, 0xE4);

            //Configuring the PT_I2C register - Requirement for write
            byte PT_I2C = 0x00;
            const byte I2CPROT = 0x00;

            PT_I2C ^= 0;
            // PT_I2C ends as 0x04 through the same XOR and OR steps.
            PT_I2C ^= 0x04;
            PT_I2C |= I2CPROT;

            data[0] = PT_I2C;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x00;
            Write(data, 0xE7);

            //Enabling memory protection
            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x00;
            // AUTH0 is written last, after the password and the rights, with startAddr's numeric
            // value in the fourth byte; GetProtectionPlus treats a value of 0xEB or less there as
            // protection being on.
            data[3] = (byte)startAddr;
            Write(data, 0xE3);
        }

        /// <summary>
        /// Unprotects the tag.
        /// </summary>
        public void UnprotectPlus()
        {
            var data = new byte[4];

            if (Product != NTAGProduct.NTAG_I2C_1k && Product != NTAGProduct.NTAG_I2C_2k_Plus)
                throw new Exception(Resources.MobileStrings.AuthOperationNotSupportedException);

            // UnprotectPlus runs ProtectPlus's steps in reverse order: AUTH0 first, then the
            // password, ACCESS and PT_I2C.
            SectorSelect(0x00);

            //Disabling memory protection
            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x00;
            // An AUTH0 of 0xFF is above the 0xEB threshold in GetProtectionPlus, so afterwards the
            // tag reports Contraprotected.
            data[3] = 0xFF;
            Write(data, 0xE3);

            //Configuring PWD XFF - Requirement for write
            data[0] = 0xFF;
            data[1] = 0xFF;
            data[2] = 0xFF;
            data[3] = 0xFF;
            // The password bytes are reset to all 0xFF, the same value WriteAuthRegisters writes.
            Write(data, 0xE5);

            //Configuring access rights XOO - Requirement for write
            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x00;
            Write(data, 0xE4);

            //Configuring PT_I2C rights xOO - Requirement for write
            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x00;
            Write(data, 0xE7);
        }

        /// <summary>
        /// Gets the protection plus.
        /// </summary>
        /// <returns>The protection plus.</returns>
        public AuthStatus GetProtectionPlus()
        {
            try
            {
                SectorSelect(0x00);
                // The AUTH0 read decides the path: a reply shorter than four bytes, a value above
                // 0xEB, and an exception each lead to a different result.
                byte[] AUTH0 = GetAuth0Register();

                // A reply under four bytes is taken as a refused read; a successful SRAM read then
                // gives Weakprotected, and a failed one gives HighSecurity.
                if (AUTH0 != null && AUTH0.Length < 4)
                {
                    try
                    {
                        ReadSRAMBlock();
                        return AuthStatus.Weakprotected;
                    }
                    catch (Exception) { }

                    return AuthStatus.HighSecurity;
                }
                else if ((AUTH0[3] & 0xFF) <= 0xEB)
                {
                    // With AUTH0 at 0xEB or below, ACCESS bit 0x80 and PT_I2C bit 0x04 pick the
                    // status: both set gives HighSecurity, only ACCESS gives Weakprotected, only
                    // PT_I2C gives Permanent, and neither gives PasswordProtected.
                    byte[] ACCESS = GetAccessRegister();
                    byte[] PT_I2C = GetPTI2CRegister();

                    if (((0x80 & ACCESS[0]) >> 7 == 0x01) && ((0x04 & PT_I2C[0]) >> 2 == 0x01))
                    {
                        return AuthStatus.HighSecurity;
                    }
                    if (((0x80 & ACCESS[0]) >> 7 == 0x01) && ((0x04 & PT_I2C[0]) >> 2 == 0x00))
                    {
                        return AuthStatus.Weakprotected;
                    }
                    if (((0x80 & ACCESS[0]) >> 7 == 0x00) && ((0x04 & PT_I2C[0]) >> 2 == 0x01))
                    {
                        return AuthStatus.Permanent;
                    }
                    if (((0x80 & ACCESS[0]) >> 7 == 0x00) && ((0x04 & PT_I2C[0]) >> 2 == 0x00))
                    {
                        return AuthStatus.PasswordProtected;
                    }
                }

                // Reached when AUTH0's fourth byte is above 0xEB, such as the 0xFF written by
                // UnprotectPlus.
                return AuthStatus.Contraprotected;
            }
            catch (Exception) { }

            // After any exception above, including a null AUTH0 reply that fails at the indexing,
            // the SRAM read alone decides between Weakprotected and Unknown.
            try
            {
                ReadSRAMBlock();
                return AuthStatus.Weakprotected;
            }
            catch (Exception) { }

            return AuthStatus.Unknown;
        }

        /// <summary>
        /// Gets AUTH0 Register.
        /// </summary>
        /// <returns>The AUTH0 register.</returns>
        public byte[] GetAuth0Register()
        {
            SectorSelect(0x00);
            // AUTH0, ACCESS and PT_I2C are read from pages 0xE3, 0xE4 and 0xE7 of sector 0, the
            // same pages ProtectPlus writes.
            return Read(0xE3);
        }

        /// <summary>
        /// Gets Access Register.
        /// </summary>
        /// <returns>The Access register.</returns>
        public byte[] GetAccessRegister()
        {
            SectorSelect(0x00);
            return Read(0xE4);
        }

        /// <summary>
        /// Gets the P TI2C register.
        /// </summary>
        /// <returns>The PT I2 c register.</returns>
        public byte[] GetPTI2CRegister()
        {
            SectorSelect(0x00);
            return Read(0xE7);
        }

        /// <summary>
        /// Writes Auth Registers.
        /// </summary>
        /// <param name="auth0">AUTH0.</param>
        /// <param name="access">ACCESS.</param>
        /// <param name="pt_i2c">PT_I2C.</param>
        public void WriteAuthRegisters(byte auth0, byte access, byte pt_i2c)
        {
            var data = new byte[4];
            // Uses the same pages as ProtectPlus but with the caller's ACCESS and PT_I2C bytes,
            // and as there AUTH0 is written last.
            SectorSelect(0x00);

            //Req. to be inside AUTH0 scope
            data[0] = access;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x00;
            Write(data, 0xE4);

            //Req. to be inside AUTH0 scope
            data[0] = pt_i2c;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x00;
            Write(data, 0xE7);

            //Req. to be inside AUTH0 scope
            data[0] = 0xFF;
            data[1] = 0xFF;
            data[2] = 0xFF;
            data[3] = 0xFF;
            // The password is reset to all 0xFF.
            Write(data, 0xE5);

            //Reset Val imp. to be inside AUTH0 scope
            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x00;
            data[3] = 0x00;
            // Page 0xE6 is zeroed; no other method here touches it.
            Write(data, 0xE6);

            data[0] = 0x00;
            data[1] = 0x00;
            data[2] = 0x00;
            // auth0 goes into the fourth byte, which GetProtectionPlus compares with 0xEB.
            data[3] = auth0;
            Write(data, 0xE3);
        }

        /// <summary>
        /// Writes the SRAM
        /// </summary>
        /// <param name="data">Data.</param>
        /// <param name="method">Method.</param>
        public async Task WriteSRAM(byte[] data, NTAGReadWriteMethods method)
        {
            // Splits data into 64-byte SRAM blocks, rounding up: 100 bytes gives ceil(100 / 64) =
            // 2 blocks, and empty data gives none, so nothing is written.
            int blocks = (int)Math.Ceiling(data.Length / 64.0);

            for (int i = 0; i < blocks; i++)
            {
                byte[] currentBlock = new byte[SRAM_SIZE];

                // True only for the last block when data.Length is not a multiple of 64. For 100
                // bytes, block 1 gives 100 - 128 < 0, so 100 % 64 = 36 bytes are copied and the
                // rest stays zero; when the length is an exact multiple, every block takes the
                // else branch.
                if (data.Length - (i + 1) * SRAM_SIZE < 0)
                {
                    currentBlock.Fill<byte>(0x00);
                    System.Array.Copy(data, i * SRAM_SIZE, currentBlock, 0, data.Length % SRAM_SIZE);
                }
                else
                {
                    System.Array.Copy(data, i * SRAM_SIZE, currentBlock, 0, SRAM_SIZE);
                }

                // Each 64-byte block goes through WriteSRAMBlock, whose SectorSelect is skipped by
                // the cache after the first block.
                WriteSRAMBlock(currentBlock);

                if (method == NTAGReadWriteMethods.PollingMode)
                {
                    // In polling mode the pause is 100 ms per block through WaitForI2CRead;
                    // otherwise it is a 6 ms delay.
                    await WaitForI2CRead(100);
                }
                else
                {
                    try
                    {
                        await Task.Delay(6);
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Checks whether Passthrough Writing is possible or not.
        /// </summary>
        /// <returns>Returns a bool indicating if the PT write is possible or not <see cref="T:System.Boolean"/>.</returns>
        public bool CheckPTWritePossible()
        {
            // Bits 0x40 and 0x01 of NC_REG must both be set, and only then is the session page
            // read a second time to require bit 0x20 of NS_REG.
            byte NC_Reg = GetSessionRegister(SR_Offset.NC_REG);
            if ((NC_Reg & 0x40) == 0x00 || (NC_Reg & 0x01) == 0x00)
            {
                return false;
            }
            else
            {
                byte NS_Reg = GetSessionRegister(SR_Offset.NS_REG);
                if ((NS_Reg & 0x20) == 0x00)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }


        /// <summary>
        /// Fixes page address when sector exceeds to the next one.
        /// </summary>
        /// <returns>The page address.</returns>
        /// <param name="pageAddress">Page address.</param>
        /// <param name="isAbsoluteAddress">Indicates if the address is absolute or not.</param>
        private int FixPageAddress(int pageAddress, bool isAbsoluteAddress = false)
        {
            // Only 2k Plus supports the remapping; every other product throws, so WriteEEPROM(int,
            // ...) and ReadEEPROM fail for them.
            if (Product != NTAGProduct.NTAG_I2C_2k_Plus)
                throw new NotSupportedException($"{Product} TAG type is not supported.");

            //If a relative address already lies outside sector 0, return the same.
            if (!isAbsoluteAddress && ((pageAddress & 0xFF00) != 0)) return pageAddress;

            // Else fix address.
            if (pageAddress <= S0_USER_MEMORY_END) return pageAddress;

            // Pages past the first sector's user end are shifted by 0x1E, so 0xE2 becomes 0x100
            // (sector 1, page 0) and 0xE3 becomes 0x101.
            return pageAddress + 0x1E;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="NTAGI2C"/> is connected.
        /// </summary>
        /// <value><c>true</c> if it is connected; otherwise, <c>false</c>.</value>
        public bool IsConnected
        {
            get
            {
                if (_this == null)
                {
                    return false;
                }
                // Delegates to the wrapped technology and returns false after Dispose.
                return _this.IsConnected;
            }
        }

        /// <summary>
        /// The NFC tag.
        /// </summary>
        /// <value>The tag.</value>
        public Tag Tag
        {
            get
            {
                // Unlike IsConnected, Tag, Handle, Close and Connect dereference the wrapped
                // object directly, so they cannot be used after Dispose.
                return _this.Tag;
            }
        }

        /// <summary>
        /// Gets the handle.
        /// </summary>
        /// <value>The handle.</value>
        public IntPtr Handle
        {
            get { return _this.Handle; }
        }

        /// <summary>
        /// Close the connection.
        /// </summary>
        public void Close()
        {
            _this.Close();
            // Resets the sector cache because the next connection is taken to start in sector 0.
            currentSector = 0x00;
        }

        /// <summary>
        /// Connect to the tag.
        /// </summary>
        public void Connect()
        {
            _this.Connect();
            // The same reset as Close, so the first SectorSelect to a non-zero sector after
            // connecting always sends the switch.
            currentSector = 0x00;
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            _this?.Dispose();
            // Clearing the reference makes MaxTransceiveLength return 0 and IsConnected return
            // false, and a second Dispose does nothing because of the null check.
            _this = null;
        }
    }
}
