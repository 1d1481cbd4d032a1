/* A device connected through a communication master: its name, link and memory. */
using System;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Targeting.DataLogs;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// A connected device
  /// </summary>
  public class RuntimeTarget
  {
    #region Public properties

    public string Name { get; }

    /// <summary>
    /// The link to the device
    /// </summary>
    public CommMaster Master { get; }

    /// <summary>
    /// The monitored memory of the device
    /// </summary>
    public TargetMemory Memory { get; }

    #endregion

    #region Constructor

    public RuntimeTarget(string name, CommMaster master)
    {
      Name = name;
      Master = master;
      Memory = new TargetMemory(master);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Reads the logs of the device; gives an error text, or null
    /// </summary>
    public string RetrieveLogs(CommissioningInfo info, bool cacheTimeStamp, uint timeStamp, LoadingOperation operation, out DeviceLogs logs)
    {
      logs = new DeviceLogs(info, Master.ReadClock() ?? DateTime.UtcNow);
      return logs.RetrieveLogs(Master.ReadLog, cacheTimeStamp, timeStamp, operation);
    }

    /// <summary>
    /// Downloads a firmware package to the device; gives an error text, or null
    /// </summary>
    public string FullDownloadSmart(string path, LoadingOperation operation)
      => Master.FullDownloadSmart(path, operation);

    public void Disconnect() => Master.Disconnect();

    #endregion
  }
}
