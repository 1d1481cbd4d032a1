/* Keeps the connected devices and tells when one connects or disconnects. */
using System;

namespace ObvaVex.Targeting.Services
{
  public interface ITargetsManager
  {
    /// <summary>
    /// Raised when a device has connected
    /// </summary>
    event EventHandler<RuntimeTarget> TargetConnected;

    /// <summary>
    /// Raised when a device has disconnected
    /// </summary>
    event EventHandler<RuntimeTarget> TargetDisconnected;

    /// <summary>
    /// The device the application works on, or null
    /// </summary>
    RuntimeTarget ActiveTarget { get; }

    /// <summary>
    /// Adds a connected device and makes it the active one
    /// </summary>
    void AddTarget(RuntimeTarget target);

    /// <summary>
    /// Disconnects and forgets every device
    /// </summary>
    void ClearTargets();
  }
}
