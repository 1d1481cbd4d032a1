/* The live value of one parameter on the device, whatever the channel. */
using System;
using System.Collections.Generic;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Reads, writes and monitors the value of a parameter on the device
  /// </summary>
  public interface IWatch
  {
    /// <summary>
    /// Raised when a new value has been read
    /// </summary>
    event EventHandler<WatchValue> ValueChanged;

    /// <summary>
    /// Number of elements of an array or characters of a text
    /// </summary>
    int Capacity { get; }

    DataKind DataKind { get; }

    bool IsDigital { get; }

    /// <summary>
    /// True while the value is read from the device
    /// </summary>
    bool IsMonitored { get; set; }

    /// <summary>
    /// Value as text; setting it writes the value to the device
    /// </summary>
    string TextValue { get; set; }

    IList<WatchValue> Values { get; }

    bool Read(out ValueUnion? value);

    bool Write(ValueUnion value);
  }
}
