/* Reference time of the device clocks: device dates count from here. */
using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Reference values of the device date and time kinds
  /// </summary>
  public static class DateAndTime
  {
    /// <summary>
    /// Time zero of the device clocks (1970-01-01 UTC)
    /// </summary>
    public static readonly DateTime MinValue = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
  }
}
