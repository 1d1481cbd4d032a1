using System;

namespace ObvaVex.Mobile.NFC.NXP
{
    #region Registers and Flags

    /// <summary>
    /// Defines when the NTAG I2C kind
    /// </summary>
    public enum NTAGProduct
    {
        /// <summary>
        /// The Unknown tag
        /// </summary>
        Unknown = 0x000,
        /// <summary>
        /// 1k NTAG I2C Plus
        /// </summary>
        NTAG_I2C_1k = 0x378,
        /// <summary>
        /// 2k NTAG I2C Plus
        /// </summary>
        NTAG_I2C_2k = 0x770,
        /// <summary>
        /// 1k NTAG I2C Tough
        /// </summary>
        NTAG_I2C_1k_T = 0x378,
        /// <summary>
        /// 2k NTAG I2C Tough
        /// </summary>
        NTAG_I2C_2k_T = 0x770,
        /// <summary>
        /// 1k NTAG I2C NT4 H 1120
        /// </summary>
        NTAG_I2C_1k_V = 0x378,
        /// <summary>
        /// 2k NTAG I2C NT4 H 2120 V
        /// </summary>
        NTAG_I2C_2k_V = 0x770,
        /// <summary>
        /// 1k NTAG I2C 1k Plus
        /// </summary>
        NTAG_I2C_1k_Plus = 0x378,
        /// <summary>
        /// 2k NTAG I2C Plus
        /// </summary>
        NTAG_I2C_2k_Plus = 0x778,
        /// <summary>
        /// 1k MTAG I2C Plus .. 128 cycles
        /// </summary>
        MTAG_I2C_1k = 0x2D0,
        /// <summary>
        /// 2k MTAG I2C Plus .. 128 cycles
        /// </summary>
        MTAG_I2C_2k = 0x5A0
    }
    /// <summary>
    /// Defines return codes for ACK-NAK responses from RF and pass through activity
    /// </summary>
    public enum ACK_NAK : byte
    {
        /// <summary>
        /// ACK
        /// </summary>
        ACK = 0x0A,
        /// <summary>
        /// NAK .. Invalid Argument (i.e. invalid page, out of range, ...)
        /// </summary>
        InvalidArgument = 0x00,
        /// <summary>
        /// NAK .. ParityOrCRC ... wait for retransmission
        /// </summary>
        ParityOrCRCError = 0x01,
        /// <summary>
        /// NAK .. ArbiterLockedToI2C
        /// </summary>
        ArbiterLockedToI2C = 0x03,
        /// <summary>
        /// NAK .. Defines neg. PWD_AUTH responses (PWD_AUTH, tag has entered Blocking state)
        /// </summary>
        NegativePWD_AUTHCmdLimit = 0x04,
        /// <summary>
        /// NAK .. EEPROM Write error
        /// </summary>
        EEPROMWriteError = 0x07
    }
    /// <summary>
    /// NTAG I2C Plus NFC access registers
    /// </summary>
    public enum NTAGI2CRegister : byte
    {
        /// <summary>
        /// page address of Session Registers (full length)
        /// </summary>
        Session = 0xF8,
        /// <summary>
        /// page address of Session Registers (long length)
        /// </summary>
        Session_PLUS = 0xEC,
        /// <summary>
        /// page address of Configuration Registers
        /// </summary>
        Configuration = 0xE8,
        /// <summary>
        /// page address of begin of SRAM 
        /// </summary>
        SRAM_Begin = 0xF0,
        /// <summary>
        /// page address of Capability_Container
        /// </summary>
        Capability_Container = 3,
        /// <summary>
        /// page address of User_Memory_Begin 
        /// </summary>
        User_Memory_Begin = 4,
        /// <summary>
        /// page address of UID
        /// </summary>
        UID = 0,
        /// <summary>
        /// NFC access register 0
        /// </summary>
        AUTH0 = 0xE3,
        /// <summary>
        /// NFC access register 1 
        /// </summary>
        ACCESS = 0xE4,
        /// <summary>
        /// NFC password register
        /// </summary>
        PWD = 0xE5,
        /// <summary>
        /// NFC pack register 
        /// </summary>
        PACK = 0xE6,
        /// <summary>
        /// NFC pass through I2C register 
        /// </summary>
        PT_I2C = 0xE7,
    }
    /// <summary>
    /// Session register NC_REG (pass through, SRAM mirror..)
    /// </summary>
    [Flags]
    public enum NC_REG : byte
    {
        /// <summary>
        /// 0x01 NFC pass through, 0b .. RF2I2C, 1b .. I2C2RF
        /// </summary>
        PTHRU_DIR = 1,
        /// <summary>
        ///  0x02 SRAM Mirror to last page
        /// </summary>
        SRAM_MIRROR_ON_OFF = 2,
        /// <summary>
        /// field detection on
        /// </summary>
        FD_ON = 12,
        /// <summary>
        /// field detection off
        /// </summary>
        FD_OFF = 48,
        /// <summary>
        /// pass through mode ON/OFF
        /// </summary>
        PTHRU_ON_OFF = 0x40,
        /// <summary>
        /// I2C release (RST) by NFC side
        /// </summary>
        I2C_RST_ON_OFF = 0x80
    }
    /// <summary>
    /// Session register NS_REG state and interrupt source flags
    /// 1st wert ist NFC side, 2nd value ist I2C side
    /// </summary>
    [Flags]
    public enum NS_REG : byte
    {
        /// <summary>
        ///  RF field present 
        /// </summary>
        RF_FIELD_PRESENT = 1,
        /// <summary>
        /// EEPROM write busy 
        /// </summary>
        EEPROM_WR_BUSY = 0x02,
        /// <summary>
        /// EEPROM write error
        /// </summary>
        EEPROM_WR_ERR = 0x04,
        /// <summary>
        ///  SRAM ready on RF side
        /// </summary>
        SRAM_RF_READY = 0x08,
        /// <summary>
        ///  SRAM ready on I2C side
        /// </summary>
        SRAM_I2C_READY = 0x10,
        /// <summary>
        ///  RF filed is locked by I2C
        /// </summary>
        RF_LOCKED = 0x20,
        /// <summary>
        ///  I2C is locked by RF
        /// </summary>
        I2C_LOCKED = 0x40,
        /// <summary>
        ///  NDEF data read
        /// </summary>
        NDEF_DATA_READ = 0x80
    }
    /// <summary>
    /// Configuration register CR_REG
    /// </summary>
    public enum CR_Offset : byte
    {
        /// <summary>
        /// image of NC_REG
        /// </summary>
        NC_REG = 0,
        /// <summary>
        /// last NDEF page pointer
        /// </summary>
        LAST_NDEF_PAGE = 1,
        /// <summary>
        /// image of SM_REG
        /// </summary>
        SM_REG = 2,
        /// <summary>
        /// watch dog LD
        /// </summary>
        WDT_LS = 3,
        /// <summary>
        /// watch dog MS
        /// </summary>
        WDT_MS = 4,
        /// <summary>
        /// image of I2C_CLOCK_STR
        /// </summary>
        I2C_CLOCK_STR = 5,
        /// <summary>
        /// lock NC_REG, SM_REG, WDT_LS/MS and I2C_CLOCK_STR
        /// </summary>
        REG_LOCK = 6,
        /// <summary>
        /// last byte of TLV block - always initialized to 0xFD!!
        /// </summary>
        FIXED = 7
    }
    /// <summary>
    /// Session register SR_REG
    /// </summary>
    public enum SR_Offset : byte
    {
        /// <summary>
        /// image of NC_REG
        /// </summary>
        NC_REG = 0,
        /// <summary>
        /// last NDEF page pointer
        /// </summary>
        LAST_NDEF_PAGE = 1,
        /// <summary>
        /// image of SM_REG
        /// </summary>
        SM_REG = 2,
        /// <summary>
        /// watch dog LD
        /// </summary>
        WDT_LS = 3,
        /// <summary>
        /// watch dog MS
        /// </summary>
        WDT_MS = 4,
        /// <summary>
        /// image of I2C_CLOCK_STR
        /// </summary>
        I2C_CLOCK_STR = 5,
        /// <summary>
        /// state register NS_REG (R_Only)
        /// </summary>
        NS_REG = 6,
        /// <summary>
        /// last byte of TLV block - always initialized to 0xFD!!
        /// </summary>
        FIXED = 7
    }

    /// <summary>
    /// NFC Access register flags of Configuration_0 Register CFG_0
    /// </summary>
    public enum Access_Offset : byte
    {
        /// <summary>
        /// NFC protection, 0b: RF write only, 1b RF write/read
        /// </summary>
        NFC_PROT = 7,
        /// <summary>
        /// NFC Sec1 enabled/disabled, 0b: enabled, 1b disabled
        /// </summary>
        NFC_DIS_SEC1 = 5,
        /// <summary>
        /// Limits MAX negative PWD_AUTH
        /// </summary>
        AUTH_LIM = 0
    }

    /// <summary>
    /// NFC PWD_AUTH flags of Pass Through register RG_I2C_PT
    /// </summary>
    public enum PT_I2C_Offset : byte
    {
        /// <summary>
        /// NFC PWD_AUTH_PROT, true .. PWD_AUTH active for 3DC
        /// </summary>
        K2_PROT = 3,
        /// <summary>
        /// NFC PWD_AUTH_SRAM, true .. PWD_AUTH needed for SRAM access
        /// </summary>
        SRAM_PROT = 2,
        /// <summary>
        /// NFC PWD_AUTH_I2C, true .. PWD_AUTH needed for I2C access
        /// </summary>
        I2C_PROT = 0,
    }

    #endregion
    /// <summary>
    /// NFC read write methods 
    /// </summary>
    public enum NTAGReadWriteMethods
    {
        /// <summary>
        /// Fast Mode 
        /// </summary>
        FastMode,
        /// <summary>
        /// Polling / checking NFC register
        /// </summary>
        PollingMode,
        /// <summary>
        /// invalid !!
        /// </summary>
        Error
    }
}
