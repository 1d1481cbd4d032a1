namespace ObvaVex.Targeting.DataLogs.Headers
{
  public class LogHeaderInfo
  {
    /// <summary>
    /// Lenght of the log header in bytes
    /// </summary>
    public const uint HEADER_INFO_LENGTH = 12;

    /// <summary>
    /// Serial number of the device that generated the log
    /// </summary>
    public ulong DeviceUUID { get; set; }

    /// <summary>
    /// Kind of log
    /// </summary>
    public LogKind LogKind { get; set; }

    /// <summary>
    /// Version of the log protocol
    /// </summary>
    public byte Version { get; set; }

    /// <summary>
    /// Changes depending on headerKind and version.
    /// </summary>
    public ushort Length { get; set; }
  }
}
