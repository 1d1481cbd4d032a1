/* Extensions of the monitor's charts. */
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Targeting
{
  public static class ChartDataExtensions
  {
    /// <summary>
    /// Gives each chart the languages of its texts
    /// </summary>
    public static void SetLanguagesForCharts(this ChartData[] charts, List<LanguageData> languages)
    {
      foreach (ChartData chart in charts)
        chart.Languages = languages.ToArray();
    }
  }
}
