/* A line of a chart: the parameter it plots. */
namespace ObvaVex.Targeting
{
  /// <summary>
  /// Line of a chart
  /// </summary>
  public class ChartLineInfo
  {
    public string Parameter { get; set; }
  }
}
