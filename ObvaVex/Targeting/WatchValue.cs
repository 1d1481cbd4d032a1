/* One value of a watched parameter, with the time it was read. */
using System;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// A value read by a watch
  /// </summary>
  public class WatchValue
  {
    #region Public properties

    public DateTime Time { get; }

    public ValueUnion? Value { get; }

    /// <summary>
    /// Bytes read from the device, if any
    /// </summary>
    public byte[] Raw { get; }

    #endregion

    #region Constructor

    public WatchValue(DateTime time, ValueUnion? value, byte[] raw)
    {
      Time = time;
      Value = value;
      Raw = raw;
    }

    #endregion
  }
}
