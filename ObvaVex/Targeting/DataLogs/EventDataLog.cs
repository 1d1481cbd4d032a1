/*
 * Reads an event log, where each sample has its own stored timestamp. A timestamp table sized for
 * the full sample capacity sits right after the log header, and the variable records follow it.
 * The timestamps are shifted by the time adjustment, and the shared reader then fills the records.
 */
using System;
using ObvaVex.Targeting.DataLogs.Headers;

namespace ObvaVex.Targeting.DataLogs
{
  public class EventDataLog : DataLog<EventLogHeader>
  {
    /// <summary>
    /// Adds the timestamp table, four bytes per sample slot, to the base data size.
    /// </summary>
    public override uint DataSize => base.DataSize + (Header.SamplesCount * 4);

    public EventDataLog(EventLogHeader header)
      : base(header)
    { }

    #region Protected methods

    protected override string ReadData(ReadLogData readDataFunc, long timeAdjustment, bool cacheTimeStamp, uint timeStamp)
    {
      // Only the filled slots are read, although the table reserves space for every slot.
      uint timeStampsSize = Header.CurrentSamplesCount * 4;
      string res = readDataFunc(MemoryOffset + HeaderSize, timeStampsSize, out byte[] buffer); //read time stamps first

      if (!string.IsNullOrEmpty(res))
        return res;

      var collection = new DataLogRecordsCollection();

      for (int sampleIndex = 0; sampleIndex < Header.CurrentSamplesCount; sampleIndex++)
      {
        uint seconds = BitConverter.ToUInt32(buffer, sampleIndex * 4);
        // The sum is computed as long and then cast back to uint.
        seconds = (uint)(seconds + timeAdjustment);
        collection.Add((uint)sampleIndex, seconds);
      }

      //move to usable data
      uint dataPosition = Header.SamplesCount * 4; //timestamps
      return ReadLogRecords(readDataFunc, collection, dataPosition, cacheTimeStamp, timeStamp);
    }

    #endregion
  }
}
