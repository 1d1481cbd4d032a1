namespace ObvaVex.Targeting.DataLogs.Headers
{
  public abstract class BaseLogHeader
  {
    public const int CRC_SIZE = 2;
    public const int SPARE_BYTES_COUNT = 4;

    /// <summary>
    /// Header information.
    /// </summary>
    public LogHeaderInfo Info { get; set; }

    /// <summary>
    /// Id of the log. It corresponds to unique identified of the log in the list of logs defined in the configuration of the device.
    /// </summary>
    public ushort LogID { get; set; }

    /// <summary>
    /// Total number of samples that will be written in the buffer.
    /// </summary>
    public uint SamplesCount { get; set; }

    /// <summary>
    /// Size of a single sample.
    /// </summary>
    public uint SampleLength { get; set; }

    /// <summary>
    /// Number of samples currently stored in the buffer.
    /// </summary>
    public uint CurrentSamplesCount { get; set; }

    /// <summary>
    /// Index of last written sample.
    /// </summary>
    public uint LastSampleIndex { get; set; }

    /// <summary>
    /// Byte Array of spares bytes, used to reach 4 byte aligment
    /// </summary>
    public byte[] SpareBytes { get; set; }

    /// <summary>
    /// CRC16 of the header
    /// </summary>
    public ushort CRC { get; set; }

  }
}
