namespace ObvaVex.Targeting.DataLogs.Headers
{
  /// <summary>
  /// Periodic log header.
  /// </summary>
  public class PeriodicLogHeader : EventLogHeader
  {
    /// <summary>
    /// time in ms between two subsequent log samples
    /// </summary>
    public uint SampleTime { get; set; }

    /// <summary>
    /// number of ms between device start and first sample log
    /// </summary>
    public uint StartLogTime { get; set; }

    /// <summary>
    /// number of ms between device start and last sample log
    /// </summary>
    public uint LastLogTime { get; set; }

    public PeriodicLogHeader()
    {

    }
    public PeriodicLogHeader(BaseLogHeader header) : this()
    {
      LogID = header.LogID;
      SamplesCount = header.SamplesCount;
      SampleLength = header.SampleLength;
      CurrentSamplesCount = header.CurrentSamplesCount;
      LastSampleIndex = header.LastSampleIndex;
      SpareBytes = header.SpareBytes;
      CRC = header.CRC;
    }
  }
}
