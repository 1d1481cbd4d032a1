/* The log of the device that the monitor reads while it runs. */
using ObvaVex.Targeting.DataLogs;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// The device log read by the monitor
  /// </summary>
  public class MonitorLog
  {
    public MonitorLog(ReadLogData reader) => Reader = reader;

    /// <summary>
    /// Reads the log memory of the device
    /// </summary>
    public ReadLogData Reader { get; }
  }
}
