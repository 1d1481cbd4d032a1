namespace ObvaVex.Targeting.DataLogs.Headers
{
  public class GenericLogsHeader
  {
    /// <summary>
    /// version of the standard
    /// </summary>
    public byte Version { get; set; }

    /// <summary>
    /// length of header
    /// </summary>
    public ushort HeaderLength { get; set; }

    /// <summary>
    /// number of logs
    /// </summary>
    public ushort LogsCount { get; set; }

    /// <summary>
    /// crc over log offsets
    /// </summary>
    public uint LogsCRC { get; set; }

    /// <summary>
    /// alignment bytes (all zero)
    /// </summary>
    public byte[] SpareBytes { get; set; }

    /// <summary>
    /// 0-65535
    /// </summary>
    public ushort CRC { get; set; }
  }
}
