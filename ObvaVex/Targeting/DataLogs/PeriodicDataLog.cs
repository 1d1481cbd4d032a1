/*
 * Reads a periodic log, a ring buffer of fixed-interval samples whose timestamps are computed
 * rather than stored. After the log header sits a bitmap with one power-on bit per sample slot,
 * then the records. When the buffer has wrapped, slots after the last written index hold the older
 * samples and are timed backwards from the start time. Slots up to the last index are timed
 * forwards.
 */
using ObvaVex.Targeting.DataLogs.Headers;

namespace ObvaVex.Targeting.DataLogs
{
  public class PeriodicDataLog : DataLog<PeriodicLogHeader>
  {
    public override uint DataSize => base.DataSize + GetPowerOnHeaderSize();

    public PeriodicDataLog(PeriodicLogHeader header)
          : base(header)
    { }

    #region Protected methods

    protected override string ReadData(ReadLogData readDataFunc, long timeAdjustment, bool cacheTimeStamp, uint timeStamp)
    {
      var collection = new DataLogRecordsCollection();

      //read powerOn bits
      var powerOnBytes = Header.CurrentSamplesCount / 8;

      // Rounds up to whole bytes: 13 filled samples need 13 / 8 = 1, plus 1, giving 2 bytes.
      if (Header.CurrentSamplesCount % 8 != 0)
        powerOnBytes++;

      var res = readDataFunc(MemoryOffset + HeaderSize, powerOnBytes, out byte[] buffer);

      if (!string.IsNullOrEmpty(res))
        return res;

      //pre-trigger samples
      if (Header.CurrentSamplesCount == Header.SamplesCount && Header.LastSampleIndex != (Header.SamplesCount - 1))
      {
        // The highest slot is one interval before StartLogTime. For example, with 10 slots, last
        // index 3, start 1000 and interval 60: slot 9 is at 940, slot 8 at 880, down to slot 4 at
        // 640.
        var seconds = Header.StartLogTime - Header.SampleTime;
        seconds = (uint)(seconds + timeAdjustment);

        for (int sampleIndex = (int)Header.SamplesCount - 1; sampleIndex > Header.LastSampleIndex; sampleIndex--)
        {
          // Bit n of the bitmap sits in byte n / 8 at bit n % 8, lowest bit first.
          bool powerOn = (buffer[sampleIndex / 8] & (1 << (sampleIndex % 8))) != 0;
          collection.Add((uint)sampleIndex, seconds, powerOn);
          seconds -= Header.SampleTime;
        }
      }

      //last samples
      var nextSeconds = Header.StartLogTime;
      nextSeconds = (uint)(nextSeconds + timeAdjustment);

      // StartLogTime belongs to slot 0, and each later slot adds one interval, up to and including
      // LastSampleIndex.
      for (int sampleIndex = 0; sampleIndex <= Header.LastSampleIndex; sampleIndex++)
      {
        bool powerOn = (buffer[sampleIndex / 8] & (1 << (sampleIndex % 8))) != 0;
        collection.Add((uint)sampleIndex, nextSeconds, powerOn);
        nextSeconds += Header.SampleTime;
      }

      //move to usable data
      uint dataPosition = GetPowerOnHeaderSize();
      return ReadLogRecords(readDataFunc, collection, dataPosition, cacheTimeStamp, timeStamp);
    }

    /// <summary>
    /// Besides the base update, copies the start and last log times from the newly read header.
    /// </summary>
    protected override void UpdateHeaderData(PeriodicLogHeader header)
    {
      base.UpdateHeaderData(header);
      Header.StartLogTime = header.StartLogTime;
      Header.LastLogTime = header.LastLogTime;
    }

    #endregion

    #region Private methods

    private uint GetPowerOnHeaderSize()
    {
      uint powerOnBytes = Header.SamplesCount  / 8;

      if (Header.SamplesCount % 8 != 0)
        powerOnBytes++;

      return powerOnBytes;
    }

    #endregion
  }
}
