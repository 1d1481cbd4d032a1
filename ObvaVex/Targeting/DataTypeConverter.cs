/*
 * Converts parameter values between device memory (little-endian), ValueUnion and text.
 * Dates are counted from DateAndTime.MinValue: DATE/LDATE in days, TOD/LTOD in ms,
 * DT/LDT/TIMESTAMP in seconds; CENTURY_DATE in days from 2000. Durations are in ms.
 * The methods that check a value return an error text, or null when the value is good; a date
 * that its kind can't hold (a count below 0 or past its bits) is refused like a number.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using ObvaVex.Targeting.Resources;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Converts the values of the data kinds
  /// </summary>
  public static class DataTypeConverter
  {
    #region Private data

    /// <summary>
    /// Both reference dates are UTC, so subtracting them from the UTC dates made by parsing gives
    /// exact counts with no zone shift.
    /// </summary>
    private static readonly DateTime CenturyStart = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
    /// <summary>
    /// These are tried in this order after the formatter's own format; a time-only format leaves
    /// the date part, which a TOD kind drops anyway.
    /// </summary>
    private static readonly string[] DateFormats = { "yyyy-MM-dd-HH:mm:ss", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-dd", "HH:mm:ss", "HH:mm" };
    /// <summary>
    /// MatchWith tests for any shared flag, so a kind carrying any one of these flags takes the
    /// text or date branch.
    /// </summary>
    private const DataKind TEXT_KINDS = DataKind.ANY_STRING | DataKind.PASSWORD;
    private const DataKind DATE_KINDS = DataKind.ANY_DATE | DataKind.TIMESTAMP | DataKind.CENTURY_DATE;

    #endregion

    #region Memory

    /// <summary>
    /// Reads a value from its bytes in device memory (a BOOL is the bit of bitMask in the first byte)
    /// </summary>
    public static ValueUnion ConvertBytes(byte[] data, DataKind kind, byte bitMask)
    {
      // BOOL is tested before the size lookup because a bit has no whole bytes to copy.
      if (kind.MatchWith(DataKind.BOOL))
        return new ValueUnion((data[0] & bitMask) != 0);

      if (kind.MatchWith(TEXT_KINDS))
      {
        // WSTRING is UTF-16 little-endian; either text stops at the first NUL, e.g. the bytes
        // "AB\0\0" give "AB".
        var text = (kind.MatchWith(DataKind.WSTRING) ? Encoding.Unicode : Encoding.UTF8).GetString(data);
        var end = text.IndexOf('\0');
        return new ValueUnion(end < 0 ? text : text.Substring(0, end));
      }

      var bits = (int)kind.GetSizeBit();
      if (bits == 0)
        return default(ValueUnion);

      // Only bits/8 bytes are copied into a zeroed 8-byte buffer, so bytes past the value are
      // ignored and a short array reads as zero-padded, e.g. 16 bits from {0x34,0x12,0xFF} give
      // 0x1234.
      var raw = new byte[8];
      Array.Copy(data, raw, Math.Min(data.Length, bits / 8));

      // The float kinds are read before the integer path so their bits are not taken as a whole
      // number.
      if (kind.MatchWith(DataKind.REAL))
        return new ValueUnion(BitConverter.ToSingle(raw, 0));
      if (kind.MatchWith(DataKind.LREAL))
        return new ValueUnion(BitConverter.ToDouble(raw, 0));

      var number = BitConverter.ToUInt64(raw, 0);
      // Sign extension: shifting left then arithmetic right copies the top bit of the value, e.g.
      // 16 bits of 0xFFFE give -2; with 64 bits the shift is 0.
      if (kind.MatchWith(DataKind.ANY_SIGNED | DataKind.ANY_DURATION))
        return new ValueUnion((long)(number << (64 - bits)) >> (64 - bits));
      if (kind.MatchWith(DATE_KINDS))
        return new ValueUnion(ToDate(kind, (long)number));

      return new ValueUnion(number);
    }

    /// <summary>
    /// Gets the bytes of a value in device memory (a BOOL is a byte with bitMask set or clear)
    /// </summary>
    public static byte[] ConvertValue(ValueUnion value, DataKind kind, byte bitMask)
    {
      if (kind.MatchWith(DataKind.BOOL))
        return new[] { value.BOOL ? bitMask : (byte)0 };

      // A NUL terminator is always written, so a null text still gives one NUL character (two
      // bytes for WSTRING).
      if (kind.MatchWith(TEXT_KINDS))
        return (kind.MatchWith(DataKind.WSTRING) ? Encoding.Unicode : Encoding.UTF8).GetBytes((value.STRING ?? string.Empty) + "\0");

      byte[] bytes;
      // Every integer kind goes through LINT, and Take keeps its low bytes, e.g. a 16-bit -2 gives
      // FE FF; a kind of size 0 gives no bytes.
      if (kind.MatchWith(DataKind.REAL))
        bytes = BitConverter.GetBytes(value.REAL);
      else if (kind.MatchWith(DataKind.LREAL))
        bytes = BitConverter.GetBytes(value.LREAL);
      else if (kind.MatchWith(DATE_KINDS))
        bytes = BitConverter.GetBytes(FromDate(kind, value.DATE));
      else
        bytes = BitConverter.GetBytes(value.LINT);

      return bytes.Take((int)kind.GetSizeBit() / 8).ToArray();
    }

    #endregion

    #region Text

    /// <summary>
    /// Parses a text in the default format of the kind
    /// </summary>
    public static string TryParseValue(string text, DataKind kind, out ValueUnion value)
      => TryParseValue(text, kind, DataTypeFormatter.GetFormatters(kind).FirstOrDefault(), out value);

    /// <summary>
    /// Parses a text as a value of the kind
    /// </summary>
    public static string TryParseValue(string text, DataKind kind, DataTypeFormatter formatter, out ValueUnion value)
    {
      // Set first so that every refusal still leaves a defined value.
      value = default(ValueUnion);
      // DataTypeFormatter.Culture is the invariant culture, so parsing is invariant in every case.
      var culture = formatter?.Culture ?? CultureInfo.InvariantCulture;
      var invalid = string.Format(TargetingStrings.InvalidValueForKind, text, kind);

      // Texts are taken untrimmed and unchecked; their length is checked against the capacity only
      // in ValidateValue.
      if (kind.MatchWith(TEXT_KINDS))
      {
        value = new ValueUnion(text ?? string.Empty);
        return null;
      }

      text = text?.Trim() ?? string.Empty;

      if (kind.MatchWith(DataKind.BOOL))
      {
        // Case-insensitive, so " on " gives TRUE and "yes" is refused.
        var upper = text.ToUpperInvariant();
        if (upper != "TRUE" && upper != "FALSE" && upper != "1" && upper != "0" && upper != "ON" && upper != "OFF")
          return invalid;
        value = new ValueUnion(upper == "TRUE" || upper == "1" || upper == "ON");
        return null;
      }

      if (kind.MatchWith(DataKind.ANY_REAL))
      {
        // NaN and infinities are refused, and so is a REAL past float.MaxValue, e.g. "1e39", so
        // the float cast cannot become infinite.
        if (!double.TryParse(text, NumberStyles.Float, culture, out double real) || double.IsNaN(real) || double.IsInfinity(real)
          || (kind.MatchWith(DataKind.REAL) && Math.Abs(real) > float.MaxValue))
          return invalid;
        value = kind.MatchWith(DataKind.REAL) ? new ValueUnion((float)real) : new ValueUnion(real);
        return null;
      }

      var bits = (int)kind.GetSizeBit();
      if (kind.MatchWith(DATE_KINDS))
      {
        var formats = formatter?.Format == null ? DateFormats : new[] { formatter.Format }.Concat(DateFormats).ToArray();
        // Text with no zone is read as UTC; text with an offset is converted to UTC.
        var styles = DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal;
        if (!DateTime.TryParseExact(text, formats, culture, styles, out DateTime date) && !DateTime.TryParse(text, culture, styles, out date))
          return invalid;
        date = DateTime.SpecifyKind(date, DateTimeKind.Utc);
        // A TOD keeps only the time of day, placed on 1970-01-01.
        value = new ValueUnion(kind.MatchWith(DataKind.TOD | DataKind.LTOD) ? DateAndTime.MinValue + date.TimeOfDay : date);
        var count = FromDate(kind, value.DATE);
        // The count must fit the kind's bits, e.g. a 16-bit DATE takes 0..65535 days, so
        // "1969-12-31" (-1) is refused; 64-bit kinds are not range-checked.
        return bits < 64 && (count < 0 || count >> bits != 0) ? invalid : null;
      }

      // A numeric kind with no known size cannot be stored, so it gets its own message instead of
      // the invalid-value one.
      if (bits == 0)
        return string.Format(TargetingStrings.KindNotSupported, kind);

      if (kind.MatchWith(DataKind.ANY_SIGNED | DataKind.ANY_DURATION))
      {
        long number;
        if (!long.TryParse(text, NumberStyles.Integer, culture, out number))
        {
          // Duration kinds also take TimeSpan text counted in ms, e.g. "00:01:30" gives 90000.
          if (!kind.MatchWith(DataKind.ANY_DURATION) || !TimeSpan.TryParse(text, culture, out TimeSpan duration))
            return invalid;
          number = (long)duration.TotalMilliseconds;
        }
        // The signed range of the bit count, e.g. 16 bits allow -32768..32767.
        var limit = bits == 64 ? long.MaxValue : (1L << (bits - 1)) - 1;
        if (number > limit || number < -limit - 1)
          return invalid;
        value = new ValueUnion(number);
        return null;
      }

      // A negative text fails the unsigned parse; for 8 bits "255" passes but "256" has a bit past
      // 8 and is refused.
      if (!ulong.TryParse(text, NumberStyles.Integer, culture, out ulong unsigned) || (bits < 64 && unsigned >> bits != 0))
        return invalid;
      value = new ValueUnion(unsigned);
      return null;
    }

    /// <summary>
    /// Checks a value against the limits of its parameter (limits that are not values of the kind are not checked)
    /// </summary>
    public static string ValidateValue(ValueUnion value, DataKind kind, string min, string max, int capacity)
    {
      // A capacity of 0 or less means no length limit; the length is counted in characters.
      if (kind.MatchWith(TEXT_KINDS))
        return capacity > 0 && (value.STRING?.Length ?? 0) > capacity ? string.Format(TargetingStrings.TextTooLong, capacity) : null;

      if (kind.MatchWith(DataKind.BOOL))
        return null;

      // Limits are parsed with the default format and compared on the same union field, e.g. UINT
      // value 5 with min "10" is refused; the message shows the value formatted and the limit as
      // written.
      if (!string.IsNullOrWhiteSpace(min) && string.IsNullOrEmpty(TryParseValue(min, kind, null, out ValueUnion minValue)) && Compare(value, minValue, kind) < 0)
        return string.Format(TargetingStrings.ValueLessThanMin, FormatValue(value, kind, null), min);

      if (!string.IsNullOrWhiteSpace(max) && string.IsNullOrEmpty(TryParseValue(max, kind, null, out ValueUnion maxValue)) && Compare(value, maxValue, kind) > 0)
        return string.Format(TargetingStrings.ValueGreaterThanMax, FormatValue(value, kind, null), max);

      return null;
    }

    /// <summary>
    /// Gets the text of a value, in the format given or else the default one of the kind
    /// </summary>
    public static string FormatValue(ValueUnion value, DataKind kind, DataTypeFormatter formatter)
    {
      // Integer kinds have no formatter, so they fall to the invariant culture; a REAL of 3 shows
      // as "3.0" and 2.5 as "2.5".
      formatter = formatter ?? DataTypeFormatter.GetFormatters(kind).FirstOrDefault();
      var culture = formatter?.Culture ?? CultureInfo.InvariantCulture;

      if (kind.MatchWith(DataKind.BOOL))
        return value.BOOL ? "TRUE" : "FALSE";
      if (kind.MatchWith(TEXT_KINDS))
        return value.STRING ?? string.Empty;
      if (kind.MatchWith(DataKind.REAL))
        return value.REAL.ToString(formatter?.Format, culture);
      if (kind.MatchWith(DataKind.LREAL))
        return value.LREAL.ToString(formatter?.Format, culture);
      if (kind.MatchWith(DATE_KINDS))
        return value.DATE.ToString(formatter?.Format, culture);

      return Convert.ToString(value.ToObject(kind), culture);
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Each kind is compared on the field its parse wrote: signed and duration kinds on LINT, the
    /// other integers on ULINT.
    /// </summary>
    private static int Compare(ValueUnion value, ValueUnion limit, DataKind kind)
    {
      if (kind.MatchWith(DataKind.REAL))
        return value.REAL.CompareTo(limit.REAL);
      if (kind.MatchWith(DataKind.LREAL))
        return value.LREAL.CompareTo(limit.LREAL);
      if (kind.MatchWith(DATE_KINDS))
        return value.DATE.CompareTo(limit.DATE);
      if (kind.MatchWith(DataKind.ANY_SIGNED | DataKind.ANY_DURATION))
        return value.LINT.CompareTo(limit.LINT);
      return value.ULINT.CompareTo(limit.ULINT);
    }

    /// <summary>
    /// The inverse of FromDate; every kind not matched above (DT, LDT, TIMESTAMP) counts seconds,
    /// e.g. 86400 gives 1970-01-02.
    /// </summary>
    private static DateTime ToDate(DataKind kind, long count)
    {
      if (kind.MatchWith(DataKind.TOD | DataKind.LTOD))
        return DateAndTime.MinValue.AddMilliseconds(count);
      if (kind.MatchWith(DataKind.DATE | DataKind.LDATE))
        return DateAndTime.MinValue.AddDays(count);
      if (kind.MatchWith(DataKind.CENTURY_DATE))
        return CenturyStart.AddDays(count);
      return DateAndTime.MinValue.AddSeconds(count);
    }

    /// <summary>
    /// The cast truncates toward zero, e.g. a DATE of 1970-01-02 12:00 is 1.5 days and stores as 1.
    /// </summary>
    private static long FromDate(DataKind kind, DateTime date)
    {
      if (kind.MatchWith(DataKind.TOD | DataKind.LTOD))
        return (long)(date - DateAndTime.MinValue).TotalMilliseconds;
      if (kind.MatchWith(DataKind.DATE | DataKind.LDATE))
        return (long)(date - DateAndTime.MinValue).TotalDays;
      if (kind.MatchWith(DataKind.CENTURY_DATE))
        return (long)(date - CenturyStart).TotalDays;
      return (long)(date - DateAndTime.MinValue).TotalSeconds;
    }

    #endregion
  }
}
