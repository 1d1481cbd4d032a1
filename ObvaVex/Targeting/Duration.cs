/*
 * A length of time as the app writes it for the duration kinds, in days, hours, minutes, seconds
 * and milliseconds, each part optional and in that order (e.g. "0d1h30m0s0ms", "90s", "250ms").
 * Its text is the one that DataTypeConverter reads for those kinds ("[-][d.]hh:mm:ss[.fffffff]").
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// A length of time of the duration kinds (TIME, LTIME)
  /// </summary>
  public struct Duration
  {
    private static readonly Regex Parts = new Regex(@"^\s*(?<sign>-)?(?:(?<d>\d+)d)?(?:(?<h>\d+)h)?(?:(?<m>\d+)m(?!s))?(?:(?<s>\d+)s)?(?:(?<ms>\d+)ms)?\s*$",
      RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);
    private static readonly (string Part, double Milliseconds)[] Units = { ("d", 86400000), ("h", 3600000), ("m", 60000), ("s", 1000), ("ms", 1) };

    private readonly TimeSpan value;

    private Duration(TimeSpan value)
    {
      this.value = value;
    }

    /// <summary>
    /// Reads a duration written in days, hours, minutes, seconds and milliseconds
    /// </summary>
    /// <returns>False when the text is no such duration, or a longer one than a TimeSpan holds</returns>
    public static bool TryParse(string text, out Duration duration)
    {
      duration = default(Duration);
      var match = Parts.Match(text ?? string.Empty);
      double milliseconds = 0;
      bool any = false;
      foreach (var unit in Units)
      {
        var part = match.Groups[unit.Part];
        if (part.Success)
          milliseconds += double.Parse(part.Value, CultureInfo.InvariantCulture) * unit.Milliseconds;
        any |= part.Success;
      }
      if (!match.Success || !any || milliseconds > TimeSpan.MaxValue.TotalMilliseconds)
        return false;
      var length = TimeSpan.FromMilliseconds(milliseconds);
      duration = new Duration(match.Groups["sign"].Success ? length.Negate() : length);
      return true;
    }

    public override string ToString() => value.ToString("c", CultureInfo.InvariantCulture);
  }
}
