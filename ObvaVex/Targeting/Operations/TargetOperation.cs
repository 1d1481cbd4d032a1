/* What can be asked of a connected device as a whole. */
namespace ObvaVex.Targeting.Operations
{
  public enum TargetOperation
  {
    /// <summary>
    /// Stop the monitoring of the device
    /// </summary>
    Reset,
    /// <summary>
    /// Start the monitoring of the device
    /// </summary>
    Start,
  }
}
