/* The text formats in which the values of a DataKind are shown and typed. */
using System.Collections.Generic;
using System.Globalization;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// A text format of the values of a data kind
  /// </summary>
  public class DataTypeFormatter
  {
    #region Public properties

    /// <summary>
    /// .NET format string of the values
    /// </summary>
    public string Format { get; }

    /// <summary>
    /// Culture of the text
    /// </summary>
    public CultureInfo Culture => CultureInfo.InvariantCulture;

    #endregion

    #region Constructor

    public DataTypeFormatter(string format)
    {
      Format = format;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Gets the formats of a kind, the default one first (none for a kind shown as it is)
    /// </summary>
    public static IEnumerable<DataTypeFormatter> GetFormatters(DataKind kind)
    {
      if (kind.MatchWith(DataKind.TOD | DataKind.LTOD))
        yield return new DataTypeFormatter("HH:mm:ss");
      else if (kind.MatchWith(DataKind.DATE | DataKind.LDATE | DataKind.CENTURY_DATE))
        yield return new DataTypeFormatter("yyyy-MM-dd");
      else if (kind.MatchWith(DataKind.DT | DataKind.LDT | DataKind.TIMESTAMP))
        yield return new DataTypeFormatter("yyyy-MM-dd-HH:mm:ss");
      else if (kind.MatchWith(DataKind.ANY_REAL))
        yield return new DataTypeFormatter("0.0######");
    }

    #endregion
  }
}
