/*
 * A log with its typed header. UpdateData reads the header again, takes the moving fields
 * (sample count, last index), lets the subclass list the records with their time stamps, and
 * reads the records' bytes in contiguous blocks (LogMemoryManager). A record of a sample taken
 * with the device off, or read by an earlier update, gives no new sample.
 */
using System.Collections.Generic;
using System.Linq;
using ObvaVex.Targeting.DataLogs.Headers;
using ObvaVex.Targeting.DataLogs.Utils;

namespace ObvaVex.Targeting.DataLogs
{
  public abstract class DataLog<THeader> : BaseDataLog where THeader : BaseLogHeader
  {
    #region Private fields

    private readonly HashSet<uint> readTimeStamps = new HashSet<uint>();

    #endregion

    #region Public properties

    public THeader Header { get; }

    public override ushort ID => Header.LogID;

    public override LogKind Kind => Header.Info.LogKind;

    public override ulong DeviceUUID => Header.Info.DeviceUUID;

    public override uint HeaderSize => Header.Info.Length;

    public override uint DataSize => Header.SamplesCount * Header.SampleLength;

    #endregion

    #region Constructor

    protected DataLog(THeader header)
    {
      Header = header;
    }

    #endregion

    #region Public methods

    public override string UpdateData(ReadLogData readDataFunc, long timeAdjustment, bool cacheTimeStamp, uint timeStamp)
    {
      var res = readDataFunc(MemoryOffset, HeaderSize, out byte[] data);

      if (!string.IsNullOrEmpty(res))
        return res;

      res = LogUtils.TryParseLogHeader(data, Header.Info, out BaseLogHeader header);

      if (!string.IsNullOrEmpty(res))
        return res;

      UpdateHeaderData((THeader)header);
      return ReadData(readDataFunc, timeAdjustment, cacheTimeStamp, timeStamp);
    }

    #endregion

    #region Protected methods

    protected abstract string ReadData(ReadLogData readDataFunc, long timeAdjustment, bool cacheTimeStamp, uint timeStamp);

    protected virtual void UpdateHeaderData(THeader header)
    {
      Header.CurrentSamplesCount = header.CurrentSamplesCount;
      Header.LastSampleIndex = header.LastSampleIndex;
      Header.CRC = header.CRC;
    }

    /// <summary>
    /// Reads the records listed and adds their samples to the variables.
    /// </summary>
    /// <param name="dataPosition">Position of record 0 after the header.</param>
    protected string ReadLogRecords(ReadLogData readDataFunc, DataLogRecordsCollection records, uint dataPosition, bool cacheTimeStamp, uint timeStamp)
    {
      var newRecords = records.Where(item => (!cacheTimeStamp || item.Timestamp > timeStamp) && !readTimeStamps.Contains(item.Timestamp)).ToList();
      var memory = new LogMemoryManager(MemoryOffset + HeaderSize + dataPosition, Header.SampleLength);
      newRecords.Where(item => item.PowerOn != false).ForEach(item => memory.AddRecord(item.Index));

      var recordsData = new Dictionary<uint, byte[]>();

      foreach (var section in memory.Sections)
      {
        var res = readDataFunc(section.Offset, section.Size, out byte[] data);

        if (!string.IsNullOrEmpty(res))
          return res;

        for (uint i = 0; i < section.RecordsCount; i++)
          recordsData[section.StartRecordIndex + i] = data.Slice((int)(i * Header.SampleLength), (int)Header.SampleLength);
      }

      var offsets = Variables.Select(item => item.BitOffset).Concat(new[] { Header.SampleLength * 8 }).ToList();

      foreach (var variable in Variables)
      {
        var bitCount = (int)(offsets.Where(item => item > variable.BitOffset).DefaultIfEmpty(variable.BitOffset).Min() - variable.BitOffset);

        foreach (var record in newRecords)
          variable.AddSample(record.Timestamp, recordsData.TryGetValue(record.Index, out byte[] data) ? data : null, bitCount);
      }

      newRecords.ForEach(item => readTimeStamps.Add(item.Timestamp));
      return null;
    }

    #endregion
  }
}
