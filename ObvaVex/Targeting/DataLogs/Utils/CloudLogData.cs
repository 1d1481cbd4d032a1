/*
 * Flattens one log into the cloud shape: its identity, one list of UTC timestamps taken from the
 * first variable's samples, and just the value column for each variable. A null log leaves every
 * property at its default.
 */
using System.Linq;

namespace ObvaVex.Targeting.DataLogs.Utils
{
  public class CloudLogData
  {
    #region Public properties

    public ulong ID { get; }

    public LogKind Kind { get; }

    public string Name { get; }

    public string[] TimeStamps { get; }

    public CloudLoggedVariable[] Variables { get; }

    #endregion

    #region Constructor

    public CloudLogData(BaseDataLog log)
    {
      if (log == null)
        return;

      ID = log.ID;
      Kind = log.Kind;
      Name = log.Name;

      // Null when the log has no variables.
      TimeStamps = log.Variables.FirstOrDefault()?.Samples.Select(sample => sample.DateTimeUTC).ToArray();
      Variables = log.Variables.Select(variable => new CloudLoggedVariable(variable)).ToArray();
    }

    #endregion
  }
}
