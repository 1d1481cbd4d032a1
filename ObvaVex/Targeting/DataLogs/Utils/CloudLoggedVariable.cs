/*
 * Reduces a logged variable to its name and its sample values in stored order, dropping the
 * timestamps, which CloudLogData keeps once per log.
 */
using System.Linq;

namespace ObvaVex.Targeting.DataLogs.Utils
{
  public class CloudLoggedVariable
  {
    #region Public properties

    public string Name { get; }

    public object[] Values { get; }

    #endregion

    #region Constructor

    public CloudLoggedVariable(LoggedVariable variable)
    {
      Name = variable.Name;
      Values = variable.Samples.Select(sample => sample.Value).ToArray();
    }

    #endregion
  }
}
