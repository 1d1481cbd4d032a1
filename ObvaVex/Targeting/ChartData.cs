/* A chart of the monitor as it is shown: the task it belongs to, its layout, the lines it plots and its languages. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// A chart of the monitor
  /// </summary>
  public class ChartData
  {
    /// <summary>
    /// The task (chart group) of the chart
    /// </summary>
    public int Task { get; set; }

    public ChartLayoutInfo Layout { get; set; }

    /// <summary>
    /// The lines plotted
    /// </summary>
    public ChartLayoutInfo Pars { get; set; }

    /// <summary>
    /// The languages of the chart's texts
    /// </summary>
    public LanguageData[] Languages { get; set; } = new LanguageData[0];
  }
}
