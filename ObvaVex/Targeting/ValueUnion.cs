/* A value of any DataKind: every constructor fills all the views that the value fits, as a union would. */
using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Value of a parameter, read through the field of its kind
  /// </summary>
  public struct ValueUnion
  {
    #region Public fields

    public bool BOOL;
    public sbyte SINT;
    public byte USINT;
    public short INT;
    public ushort UINT;
    public int DINT;
    public uint UDINT;
    public long LINT;
    public ulong ULINT;
    public float REAL;
    public double LREAL;
    public DateTime DATE;
    public string STRING;

    #endregion

    #region Constructors

    public ValueUnion(long value) : this()
    {
      SetInteger(value);
      ULINT = (ulong)value;
      REAL = value;
      LREAL = value;
    }

    public ValueUnion(ulong value) : this((long)value)
    {
      ULINT = value;
      REAL = value;
      LREAL = value;
    }

    public ValueUnion(bool value) : this(value ? 1L : 0L)
    { }

    public ValueUnion(double value) : this()
    {
      SetInteger(unchecked((long)value));
      ULINT = unchecked((ulong)value);
      REAL = (float)value;
      LREAL = value;
    }

    public ValueUnion(float value) : this((double)value)
    {
      REAL = value;
    }

    public ValueUnion(DateTime value) : this((long)(value - DateAndTime.MinValue).TotalSeconds)
    {
      DATE = value;
    }

    public ValueUnion(string value) : this()
    {
      STRING = value;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the value as the .NET type of the kind
    /// </summary>
    public object ToObject(DataKind kind)
    {
      if (kind.MatchWith(DataKind.BOOL)) return BOOL;
      if (kind.MatchWith(DataKind.SINT)) return SINT;
      if (kind.MatchWith(DataKind.INT)) return INT;
      if (kind.MatchWith(DataKind.DINT | DataKind.TIME)) return DINT;
      if (kind.MatchWith(DataKind.LINT | DataKind.LTIME)) return LINT;
      if (kind.MatchWith(DataKind.ANY_INT_8 | DataKind.ENUM)) return USINT;
      if (kind.MatchWith(DataKind.ANY_INT_16)) return UINT;
      if (kind.MatchWith(DataKind.ANY_INT_32)) return UDINT;
      if (kind.MatchWith(DataKind.ANY_INT_64)) return ULINT;
      if (kind.MatchWith(DataKind.REAL)) return REAL;
      if (kind.MatchWith(DataKind.LREAL)) return LREAL;
      if (kind.MatchWith(DataKind.ANY_DATE | DataKind.TIMESTAMP | DataKind.CENTURY_DATE)) return DATE;
      return STRING;
    }

    /// <summary>
    /// Gets the value as text of the kind, in its default format
    /// </summary>
    public string ToText(DataKind kind)
      => DataTypeConverter.FormatValue(this, kind, null);

    #endregion

    #region Private methods

    private void SetInteger(long value)
    {
      BOOL = value != 0;
      SINT = (sbyte)value;
      USINT = (byte)value;
      INT = (short)value;
      UINT = (ushort)value;
      DINT = (int)value;
      UDINT = (uint)value;
      LINT = value;
    }

    #endregion
  }
}
