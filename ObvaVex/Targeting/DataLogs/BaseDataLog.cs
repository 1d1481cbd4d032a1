/* A log of the device (periodic or event based): where it lies in log memory and the variables it records. */
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Targeting.DataLogs
{
  public abstract class BaseDataLog
  {
    #region Private fields

    private readonly List<LoggedVariable> variables = new List<LoggedVariable>();

    #endregion

    #region Public properties

    /// <summary>
    /// Id of the log among the logs of the device configuration.
    /// </summary>
    public abstract ushort ID { get; }

    public abstract LogKind Kind { get; }

    /// <summary>
    /// Serial number of the device that wrote the log.
    /// </summary>
    public abstract ulong DeviceUUID { get; }

    public string Name { get; set; }

    public IEnumerable<LoggedVariable> Variables => variables;

    /// <summary>
    /// Offset of the log header in log memory.
    /// </summary>
    public uint MemoryOffset { get; set; }

    public abstract uint HeaderSize { get; }

    /// <summary>
    /// Size of the data after the header.
    /// </summary>
    public abstract uint DataSize { get; }

    /// <summary>
    /// Size of the whole log in memory: the next log starts after it.
    /// </summary>
    public uint Size => HeaderSize + DataSize;

    #endregion

    #region Public methods

    /// <summary>
    /// Adds a variable recorded at bitOffset of each sample, or updates the one of that name.
    /// </summary>
    public void AddOrUpdateVariable(string name, DataKind kind, uint bitOffset, double factor, int increment)
    {
      var variable = variables.FirstOrDefault(item => item.Name == name);

      if (variable == null)
      {
        variable = new LoggedVariable(name);
        variables.Add(variable);
      }

      variable.DataKind = kind;
      variable.BitOffset = bitOffset;
      variable.Factor = factor;
      variable.Increment = increment;
    }

    /// <summary>
    /// Reads the header again and the samples written since the last call.
    /// </summary>
    /// <param name="readDataFunc">Reads the log memory.</param>
    /// <param name="timeAdjustment">Seconds added to the device time stamps.</param>
    /// <param name="cacheTimeStamp">When set, samples at or before timeStamp are not read.</param>
    /// <param name="timeStamp">Device time (seconds) of the last sample already known.</param>
    /// <returns>An error, or null.</returns>
    public abstract string UpdateData(ReadLogData readDataFunc, long timeAdjustment, bool cacheTimeStamp, uint timeStamp);

    #endregion
  }
}
