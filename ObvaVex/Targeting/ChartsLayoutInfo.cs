/* The charts of the monitor that a model defines. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Layout of the monitor's charts
  /// </summary>
  public class ChartsLayoutInfo
  {
    public ChartLayoutInfo[] Charts { get; set; } = new ChartLayoutInfo[0];
  }
}
