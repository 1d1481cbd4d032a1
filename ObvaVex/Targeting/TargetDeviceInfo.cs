/* What the commissioning model tells of the device itself. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Device described by a commissioning model
  /// </summary>
  public class TargetDeviceInfo
  {
    /// <summary>
    /// The device clock keeps local time instead of UTC
    /// </summary>
    public bool LocalTimeOnly { get; set; }
  }
}
