/* The layout of the parameters that the monitor reads. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Layout of the monitored parameters
  /// </summary>
  public class ParametersLayoutInfo
  {
    public ParametersLayoutInfo(CommissioningLayoutInfo layout) => Layout = layout;

    public CommissioningLayoutInfo Layout { get; }
  }
}
