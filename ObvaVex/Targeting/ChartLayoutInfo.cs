/* A chart of the monitor: its title and lines. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Layout of a chart
  /// </summary>
  public class ChartLayoutInfo
  {
    public string Title { get; set; }

    public ChartLineInfo[] Lines { get; set; } = new ChartLineInfo[0];

    /// <summary>
    /// Whether the chart pauses while a web page layout is shown
    /// </summary>
    public bool PauseOnWebPageLayout { get; set; }
  }
}
