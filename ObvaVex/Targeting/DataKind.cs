using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// List of the possible data types
  /// </summary>
  [Flags]
  public enum DataKind : long
  {
    NONE = 0,

    /// <summary>
    /// bool value
    /// </summary>
    BOOL = ((long)1L << 0),
    /// <summary>
    /// Byte
    /// </summary>
    BYTE = ((long)1L << 1),
    /// <summary>
    /// Word
    /// </summary>
    WORD = ((long)1L << 2),
    /// <summary>
    /// Double Word
    /// </summary>
    DWORD = ((long)1L << 3),
    /// <summary>
    /// Long Word
    /// </summary>
    LWORD = ((long)1L << 4),
    /// <summary>
    /// signed 8 bit
    /// </summary>
    SINT = ((long)1L << 5),
    /// <summary>
    /// signed 16 bit
    /// </summary>
    INT = ((long)1L << 6),
    /// <summary>
    /// signed 32 bit
    /// </summary>
    DINT = ((long)1L << 7),
    /// <summary>
    /// signed 64 bit
    /// </summary>
    LINT = ((long)1L << 8),
    /// <summary>
    /// unsigned 8 bit
    /// </summary>
    USINT = ((long)1L << 9),
    /// <summary>
    /// unsigned 16 bit
    /// </summary>
    UINT = ((long)1L << 10),
    /// <summary>
    /// unsigned 32 bit
    /// </summary>
    UDINT = ((long)1L << 11),
    /// <summary>
    /// unsigned 64 bit
    /// </summary>
    ULINT = ((long)1L << 12),
    /// <summary>
    /// real 32 bit
    /// </summary>
    REAL = ((long)1L << 13),
    /// <summary>
    /// real 64 bit
    /// </summary>
    LREAL = ((long)1L << 14),
    /// <summary>
    /// string of 1 byte code
    /// </summary>
    STRING = ((long)1L << 15),
    /// <summary>
    /// string 0f 2 bytes code
    /// </summary>
    WSTRING = ((long)1L << 16),
    /// <summary>
    /// a code of 1 byte charactere
    /// </summary>
    CHAR = ((long)1L << 17),
    /// <summary>
    /// a code of 2 byte charactere
    /// </summary>
    WCHAR = ((long)1L << 18),
    /// <summary>
    /// 32 bits signed
    /// </summary>
    TIME = ((long)1L << 19),
    /// <summary>
    /// 64 bits signed
    /// </summary>
    LTIME = ((long)1L << 20),
    /// <summary>
    /// 16 bits unsigned
    /// </summary>
    DATE = ((long)1L << 21),
    /// <summary>
    /// 64 bits unsigned
    /// </summary>
    LDATE = ((long)1L << 22),
    /// <summary>
    /// 32 bits unsigned
    /// </summary>
    DT = ((long)1L << 23),
    /// <summary>
    /// 64 bit unsigned
    /// </summary>
    LDT = ((long)1L << 24),
    /// <summary>
    /// 32 bits unsigned [ms]
    /// </summary>
    TOD = ((long)1L << 25),
    /// <summary>
    /// 64 bit unsigned [ms]
    /// </summary>
    LTOD = ((long)1L << 26),
    /// <summary>
    /// kind of variable that is an array of other simple variables
    /// </summary>
    ARRAY = ((long)1L << 27),
    /// <summary>
    /// kind of variable that is a struct of other simple variables
    /// </summary>
    STRUCT = ((long)1L << 28),
    /// <summary>
    /// kind of variable that is a combination of globals and programs, and a policy for switch between programs, all items with the same sensibility 
    /// </summary>
    TASK = ((long)1L << 29),

    /// <summary>
    /// ANY == ANY_NUM + ANY_DURATION
    /// </summary>
    ANY_MAGNITUDE = 0 | INT | DINT | LINT | SINT | USINT | UINT | UDINT | ULINT | REAL | LREAL | TIME | LTIME,
    /// <summary>
    /// any number - signed, unsigned and real
    /// </summary>
    ANY_NUM = 0 | INT | INT | DINT | LINT | SINT | REAL | LREAL | USINT | UINT | UDINT | ULINT,
    /// <summary>
    /// any real
    /// </summary>
    ANY_REAL = 0 | REAL | LREAL,
    /// <summary>
    /// any integer
    /// </summary>
    ANY_INT = 0 | INT | DINT | LINT | SINT | USINT | UINT | UDINT | ULINT,
    /// <summary>
    /// any unsigned
    /// </summary>
    ANY_UNSIGNED = 0 | USINT | UINT | UDINT | ULINT,
    /// <summary>
    /// any signed
    /// </summary>
    ANY_SIGNED = 0 | SINT | INT | DINT | LINT,
    /// <summary>
    /// any duration
    /// </summary>
    ANY_DURATION = 0 | TIME | LTIME,
    /// <summary>
    /// any byte
    /// </summary>
    ANY_BYTE = 0 | BYTE | WORD | DWORD | LWORD,
    /// <summary>
    /// any bit
    /// </summary>
    ANY_BIT = 0 | BOOL | ANY_BYTE,
    /// <summary>
    /// any chars and strings
    /// </summary>
    ANY_CHARS = 0 | ANY_CHAR | ANY_STRING,
    /// <summary>
    /// any string
    /// </summary>
    ANY_STRING = 0 | STRING | WSTRING,
    /// <summary>
    /// any char
    /// </summary>
    ANY_CHAR = 0 | CHAR | WCHAR,

    /// <summary>
    /// any date format type short version
    /// </summary>
    ANY_DATE_SHORT = 0 | DATE | TOD | DT,
    /// <summary>
    /// any date format type long version
    /// </summary>
    ANY_DATE_LONG = 0 | LDATE | LTOD | LDT,
    /// <summary>
    /// all date format types
    /// </summary>
    ANY_DATE = 0 | ANY_DATE_SHORT | ANY_DATE_LONG,

    /// <summary>
    /// any elemental type
    /// </summary>
    ANY_ELEMENTARY = 0 | ANY_MAGNITUDE | ANY_BIT | ANY_CHARS | ANY_STRING | ANY_DATE,
    /// <summary>
    /// any derived type
    /// </summary>
    ANY_DERIVED = 0 | ARRAY | STRUCT,
    /// <summary>
    /// any type
    /// </summary>
    ANY = 0 | ANY_ELEMENTARY | ANY_DERIVED,

    /// <summary>
    /// Kind of eight int
    /// </summary>
    ANY_INT_8 = 0L | BYTE | CHAR | SINT | USINT,
    /// <summary>
    /// Kind of sixteen int
    /// </summary>
    ANY_INT_16 = 0L | WORD | WCHAR | INT | UINT,
    /// <summary>
    /// Kind of thirty-two int
    /// </summary>
    ANY_INT_32 = 0L | DWORD | DINT | UDINT,
    /// <summary>
    /// Kind of sixty-four int
    /// </summary>
    ANY_INT_64 = 0L | LWORD | LINT | ULINT,
    /// <summary>
    /// Any data kind of 32 bits
    /// </summary>
    ANY_32 = 0L | ANY_INT_32 | REAL | TIME | ANY_DATE_SHORT,
    /// <summary>
    /// Any data kind of 64 bits
    /// </summary>
    ANY_LONG = 0L | ANY_INT_64 | LREAL | LTIME | ANY_DATE_LONG,

    /// <summary>
    /// 32 bits unsigned, seconds since 1970
    /// </summary>
    TIMESTAMP = ((long)1L << 30),
    /// <summary>
    /// unsigned 8 bit index of a list of states
    /// </summary>
    ENUM = ((long)1L << 31),
    /// <summary>
    /// 16 bits unsigned, days since 2000
    /// </summary>
    CENTURY_DATE = ((long)1L << 32),
    /// <summary>
    /// string of 1 byte code that is inputted hidden
    /// </summary>
    PASSWORD = ((long)1L << 33),

    // other spellings of the kinds above
    Bool = BOOL, Boolean = BOOL, BOOLEAN = BOOL, Digital = BOOL, On_Off = BOOL,
    INTEGER8 = SINT, INTEGER16 = INT, INTEGER32 = DINT, INTEGER64 = LINT, Int16 = INT, Integer = INT,
    UNSIGNED8 = USINT, UNSIGNED16 = UINT, UNSIGNED32 = UDINT, UNSIGNED64 = ULINT, UInt16 = UINT,
    FLOAT = REAL, Float32 = REAL, Single = REAL, DOUBLE = LREAL, Double = LREAL, Real = ANY_REAL,
    AnyNum = ANY_NUM, AnySignedInt = ANY_SIGNED, String = STRING, Array = ARRAY,
    Time = TOD, TimeOfDay = TOD, HM = TOD, HMS = TOD, Date = DATE, DMY = DATE, DateTime = DT, DMHM = DT, DMS = DT,
    STime32 = TIME, Time_CtrlMs = TIME, TimeDelta = LTIME, Password = PASSWORD, PasswordFormatMask = PASSWORD
  }
}
