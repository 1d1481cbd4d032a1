/*
 * Holds the records of one read-out of a log, keyed by record index, and hands them out in
 * ascending index order whatever order they were added in. Each record pairs an index with a
 * timestamp and an optional power-on flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ObvaVex.Targeting.DataLogs
{
  public class DataLogRecordsCollection : IEnumerable<DataLogRecord>
  {
    #region Private fields

    /// <summary>
    /// Keyed by record index. Add throws on a duplicate index, and the indexer throws for an index
    /// that was never added.
    /// </summary>
    private Dictionary<uint, DataLogRecord> records = new Dictionary<uint, DataLogRecord>();

    #endregion

    #region Public fields

    public DataLogRecord this[uint recordIndex]
    {
      get { return records[recordIndex]; }
    }

    #endregion

    #region Constructor

    public DataLogRecordsCollection()
      {}

    #endregion

    #region IEnumerable<DataLogRecord> Members

    public void Add(uint index, uint timestamp, bool? powerOn = null)
    {
      records.Add(index, new DataLogRecord(index, timestamp, powerOn));
    }

    public IEnumerator<DataLogRecord> GetEnumerator()
    {
      // Sorts on each enumeration instead of keeping insertion order, so records added as 9, 8, 0,
      // 1 come out as 0, 1, 8, 9.
      return records.Values.OrderBy(item => item.Index).GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return records.Values.OrderBy(item => item.Index).GetEnumerator();
    }

    #endregion
  }

  public class DataLogRecord
  {
    #region Public properties

    public uint Index { get; }

    public bool? PowerOn { get; }

    public uint Timestamp { get; }

    #endregion

    #region Constructor

    public DataLogRecord(uint index, uint timestamp, bool? powerOn = null)
    {
      Index = index;
      PowerOn = powerOn;
      Timestamp = timestamp;
    }

    #endregion
  }
}
