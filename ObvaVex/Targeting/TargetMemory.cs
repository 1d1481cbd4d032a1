/* The memory of a connected device, as far as it is monitored. */
using System;
using ObvaVex.Communication;

namespace ObvaVex.Targeting
{
  /// <summary>
  /// Monitoring of the parameters of a device
  /// </summary>
  public class TargetMemory
  {
    private readonly CommMaster master;

    public TargetMemory(CommMaster master) => this.master = master;

    /// <summary>
    /// Raised when every monitored parameter has been read once
    /// </summary>
    public event EventHandler FirstMonitoringCompleted
    {
      add => master.FirstMonitoringCompleted += value;
      remove => master.FirstMonitoringCompleted -= value;
    }

    /// <summary>
    /// Starts reading the monitored parameters
    /// </summary>
    public void Start() => master.StartMonitoring();

    /// <summary>
    /// Stops reading the monitored parameters
    /// </summary>
    public void Stop() => master.StopMonitoring();
  }
}
