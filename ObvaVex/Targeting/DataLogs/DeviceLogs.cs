/*
 * Reads a device's log memory through a caller-supplied read function and turns it into typed logs
 * whose variables carry timestamped samples. The constructor captures the clock data: the device
 * time, a UTC retrieval time cut to whole seconds, a correction for a free-running device clock,
 * and a local-time offset. RetrieveLogs must run first. It parses the generic header at address 0,
 * walks the per-log headers laid end to end after it, and binds each log to its commissioning
 * layout. Only then does it mark the instance initialized and fill the data; UpdateLogs can later
 * refresh the data with the same headers and layouts. The steps shown report failure as a
 * non-empty error string, and the chain stops at the first one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using ObvaVex.Commissioning;
using ObvaVex.Communication;
using ObvaVex.Components.Services;
using ObvaVex.Services;
using ObvaVex.Targeting.DataLogs.Headers;
using ObvaVex.Targeting.DataLogs.Utils;
using ObvaVex.Targeting.Resources;
using ObvaVex.Utils;

namespace ObvaVex.Targeting.DataLogs
{
  public class DeviceLogs
  {
    #region Private data

    /// <summary>
    /// Upper bound in bytes for both the generic header and each per-log header. Lengths above it
    /// are rejected as invalid before the full header is read.
    /// </summary>
    private const ushort MAX_HEADER_LENGTH = 128;

    private readonly CommissioningInfo commissioningInfo;

    /// <summary>
    /// Set by RetrieveLogs only after the headers and layouts load without error. UpdateLogs
    /// refuses to run while it is false.
    /// </summary>
    private bool initialized;

    #endregion

    #region Public properties

    public DateTime DeviceTime { get; }

    public string DeviceTimeUTC { get; }

    public GeolocationPosition Geolocation { get; set; }

    public GenericLogsHeader Header { get; private set; }

    public BaseDataLog[] Logs { get; private set; }

    public uint ModelGeometry { get; }

    public Guid ProjectGuid { get; }

    public string ProjectVersion { get; }

    public DateTime RetrievingTime { get; }

    public string RetrievingTimeUTC { get; }

    /// <summary>
    /// Seconds added to every device timestamp. It is non-zero only when the device clock reads
    /// below the threshold checked in the constructor, and it then equals retrieval time minus
    /// device time.
    /// </summary>
    public long TimeAdjustment { get; }
    
    /// <summary>
    /// Seconds from local time to UTC on this machine, set only for devices that keep local time.
    /// UpdateLogs adds it to TimeAdjustment as one shift.
    /// </summary>
    public long TimeStampOffset { get; }

    public string Timezone { get; }

    public string TimeZoneName { get; }

    #endregion

    #region Constructor

    public DeviceLogs(CommissioningInfo commissioningInfo, DateTime deviceDateTime)
    {
      this.commissioningInfo = commissioningInfo;
      var retrievingTime = DateTime.UtcNow;

      DeviceTime = deviceDateTime;
      DeviceTimeUTC = XmlConvert.ToString(DeviceTime, XmlDateTimeSerializationMode.Utc);

      // Rebuilds the current UTC time without its sub-second part, so the retrieval time and its
      // string both hold whole seconds.
      RetrievingTime = new DateTime(retrievingTime.Year, retrievingTime.Month, retrievingTime.Day, retrievingTime.Hour, retrievingTime.Minute, retrievingTime.Second, DateTimeKind.Utc);
      RetrievingTimeUTC = XmlConvert.ToString(RetrievingTime, XmlDateTimeSerializationMode.Utc);

      var deviceTimeUTCSec = deviceDateTime.ToDeviceTime();
      var retrieveTimeSec = RetrievingTime.ToDeviceTime();
      // A device clock below this value is treated as free running, and its timestamps are shifted
      // by the gap to the retrieval time. For example, device 1000 and retrieval 1600000000 give
      // an adjustment of 1599999000; otherwise the adjustment stays 0.
      if (deviceTimeUTCSec < 1262304000) //Check devices free running clock
        TimeAdjustment = (retrieveTimeSec - deviceTimeUTCSec);

      if (commissioningInfo.DeviceInfo.LocalTimeOnly)
      {
        // UTC minus local now, so a machine two hours ahead of UTC gives −7200 seconds.
        var diff = DateTime.UtcNow - DateTime.Now;
        TimeStampOffset = (long)diff.TotalSeconds;
      }

      Geolocation = GeolocationPosition.Unknown;
      // Timezone stays null when the resolved zone service is null.
      Timezone = IoC.Instance.Resolve<IPosixZoneService>()?.GetPosixString(TimeZoneInfo.Local);
      TimeZoneName = System.TimeZoneInfo.Local.DisplayName;
      ProjectGuid = commissioningInfo.Info.Guid;
      ProjectVersion = commissioningInfo.Info.Version;
      ModelGeometry = commissioningInfo.Info.Crc;
      // Starts empty so that serializers and UpdateLogs see zero logs before RetrieveLogs has run.
      Logs = new BaseDataLog[0];
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Runs the full load in a fixed order: generic header, per-log headers, layouts, then data.
    /// Each stage needs the previous result: ReadHeaders uses Header, and LoadLayouts walks Logs.
    /// Returns null on success or the first error text.
    /// </summary>
    public string RetrieveLogs(ReadLogData readDataFunc, bool cacheTimeStamp, uint timeStamp, LoadingOperation operation)
    {
      var res = ReadGenericHeader(readDataFunc);

      if (!string.IsNullOrEmpty(res))
        return res;

      res = ReadHeaders(readDataFunc);

      if (!string.IsNullOrEmpty(res))
        return res;

      res = LoadLayouts();

      if (!string.IsNullOrEmpty(res))
        return res;

      initialized = true;


      try
      {
        //if we have more than 1 log, update the identifier of the operation
        operation?.PushState(null, format: "{0}/{1}");
        res = UpdateLogs(readDataFunc, cacheTimeStamp, timeStamp, operation);
      }
      finally
      {
        // Popped in finally so the operation's pushed state is undone even if reading throws.
        operation?.PopState();
      }

      return res;
    }

    /// <summary>
    /// Files the logs for the cloud upload, under a name made of the device and the time: the INI
    /// header (device, project and name), the logs as JSON, the project's model (.stc) and its
    /// languages (.sti18n). Without a shadow path they go to the upload queue; with one, to that
    /// folder of the application data.
    /// </summary>
    public void CacheCloudLogsInfo(CommissioningInfo commissioningInfo, IEnumerable<LanguageData> languages,
      string shadowPath, ulong deviceUUID, string deviceName)
    {
      // The UUID comes from the first log's header when there is a log; deviceUUID is only the
      // fallback.
      CloudLogsInfo cloudLogsInfo = new CloudLogsInfo(this, deviceUUID);
      string folder = string.IsNullOrWhiteSpace(shadowPath) ? CommissioningConstants.LogQueueDirectory : PathUtils.Combine(CommissioningConstants.ApplicationDataDir, shadowPath);
      Directory.CreateDirectory(folder);
      // The hex UUID plus the local time to the millisecond form the base name that all four files
      // below share, differing only by extension.
      string name = PathUtils.Combine(folder, string.Format("{0:X}_{1:yyyyMMdd_HHmmssfff}", cloudLogsInfo.DeviceUUID, DateTime.Now));

      File.WriteAllLines(name + ".ini", new[]
      {
        "[HEADER]",
        "DeviceUUID=" + cloudLogsInfo.DeviceUUID.ToString("X"),
        "ProjectGUID=" + commissioningInfo.Info.Guid,
        "ProjectCRC=" + commissioningInfo.Info.Crc,
        "DeviceName=" + deviceName,
      });
      // Writes the logs as unformatted JSON.
      cloudLogsInfo.ToJson(name + ".json", false);
      JsonUtils.ToJson(commissioningInfo, name + ".stc");
      // A null language list is written as an empty array.
      JsonUtils.ToJson(languages?.ToArray() ?? new LanguageData[0], name + ".sti18n");
    }

    /// <summary>
    /// Re-reads each log's data with its existing headers and layouts, passing the clock correction
    /// plus the local offset as one time shift. It stops at the first failing log, and the earlier
    /// logs keep their new data.
    /// </summary>
    public string UpdateLogs(ReadLogData readDataFunc, bool cacheTimeStamp, uint timeStamp, LoadingOperation operation)
    {
      if (!initialized)
        return string.Format(TargetingStrings.DataLogNotInitialized, nameof(RetrieveLogs));

      for (var logIndex = 0; logIndex < Logs.Length; logIndex++)
      {
        // Progress is 1-based: with 3 logs it reports 1/3, 2/3 and 3/3, each before that log is
        // read.
        operation?.UpdateProgress(logIndex + 1, Logs.Length);
        var res = Logs[logIndex].UpdateData(readDataFunc, TimeAdjustment + TimeStampOffset, cacheTimeStamp, timeStamp);

        if (!string.IsNullOrEmpty(res))
          return res;
      }

      return null;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Chooses the log class from the header's kind and casts the header to the matching type. The
    /// offset is where this log's header begins in device memory.
    /// </summary>
    private BaseDataLog CreateLog(BaseLogHeader header, uint memoryOffset)
    {
      BaseDataLog log;

      switch (header.Info.LogKind)
      {
        case LogKind.Periodic:
          log = new PeriodicDataLog((PeriodicLogHeader)header);
          break;

        case LogKind.Event:
          log = new EventDataLog((EventLogHeader)header);
          break;

        default:
          return null; //unkown type of log
      }

      log.MemoryOffset = memoryOffset;
      return log;
    }

    private string LoadLayouts()
    {
      foreach (var log in Logs)
      {
        // Matches on the log layout type and the log ID; if several layouts share an ID, the first
        // one wins.
        var layout = commissioningInfo.Layouts.FirstOrDefault(item => item.Type == CommissioningLayoutType.Log && item.Id == log.ID);

        if (layout == null)
          return string.Format(TargetingStrings.LayoutInfoNotFoundForLog, log.ID);

        // The display name comes from the commissioning layout, not from the device.
        log.Name = layout.Name;

        foreach (var parameterLayout in layout.Parameters)
        {
          var parameter = commissioningInfo.GetParameter(parameterLayout.Name);
          // Folds the layout's byte offset and bit into one bit offset; byte 3, bit 5 gives 29.
          uint addressOffset = parameterLayout.Offset * 8 + parameterLayout.Bit;
          log.AddOrUpdateVariable(parameter.Name, parameter.DataKind, addressOffset, parameterLayout.Factor, parameterLayout.Increment);
        }
      }

      return null;
    }

    /// <summary>
    /// Sets Header only on success, so a failed read leaves the previous header in place.
    /// </summary>
    private string ReadGenericHeader(ReadLogData readDataFunc)
    {
      string res = TryGetGenericLogsHeader(readDataFunc, out GenericLogsHeader logsHeader);

      if (!string.IsNullOrEmpty(res))
        return res;

      Header = logsHeader;
      return null;
    }

    private string ReadHeaders(ReadLogData readDataFunc)
    {
      if (Header == null)
        return string.Format(TargetingStrings.ItemNotInitialized, nameof(Header));

      // Sized from the header count before any log header is read, so a failure partway leaves the
      // later entries null.
      Logs = new BaseDataLog[Header.LogsCount];
      // The first log header starts right after the generic header. Each following one starts
      // where the previous log's header and data end.
      uint memoryOffset = Header.HeaderLength;

      for (int i = 0; i < Header.LogsCount; i++)
      {
        //read current log header
        string res = TryGetLogHeader(readDataFunc, memoryOffset, out BaseLogHeader logHeader);

        if (!string.IsNullOrEmpty(res))
          return res;

        //create corresponding log
        var log = CreateLog(logHeader, memoryOffset);
        Logs[i] = log;

        //increment current memory offset
        memoryOffset += log.Size;
      }

      return null;
    }

    /// <summary>
    /// Two-step read: first the two length bytes at address 1, then the whole header from address 0
    /// using that length.
    /// </summary>
    private string TryGetGenericLogsHeader(ReadLogData readDataFunc, out GenericLogsHeader logsHeader)
    {
      logsHeader = null;

      //first of all we need to read length of header, not header itself
      var res = readDataFunc(0x01, 2, out byte[] buffer);

      if (!string.IsNullOrEmpty(res))
        return res;

      //check valid length of header
      ushort headerLength = BitConverter.ToUInt16(buffer, 0);

      if (headerLength == 0 || headerLength > MAX_HEADER_LENGTH)
        return TargetingStrings.InvalidHeaderLength;

      //read complete header info
      res = readDataFunc(0x00, headerLength, out buffer);

      if (!string.IsNullOrEmpty(res))
        return res;

      res = TryParseGenericLogsHeader(buffer, out logsHeader);

      if (!string.IsNullOrEmpty(res))
        return res;

      return null;
    }

    /// <summary>
    /// Reads the fixed 12-byte info block, which carries the full header length, then the rest of
    /// the header. It joins both so the parser sees one buffer starting at the header's first byte.
    /// </summary>
    private string TryGetLogHeader(ReadLogData readDataFunc, uint offset, out BaseLogHeader header)
    {
      header = null;

      //first of all we need to read 12 first bytes, then complete header
      var res = readDataFunc(offset, 12, out byte[] rdBuffer);

      if (!string.IsNullOrEmpty(res))
        return res;

      res = TryParseLogHeaderInfo(rdBuffer, out LogHeaderInfo headerInfo);

      if (!string.IsNullOrEmpty(res))
        return res;

      //check header length and read it

      offset += 12; //header info length
      // The length was checked to be above 12, so the remaining count is at least 1 and the
      // subtraction cannot wrap.
      res = readDataFunc(offset, (uint)(headerInfo.Length - 12), out byte[] buffer);

      if (!string.IsNullOrEmpty(res))
        return res;

      byte[] allData = new byte[rdBuffer.Length + buffer.Length];
      rdBuffer.CopyTo(allData, 0);
      buffer.CopyTo(allData, rdBuffer.Length);

      return LogUtils.TryParseLogHeader(allData, headerInfo, out header);
    }

    private string TryParseGenericLogsHeader(byte[] data, out GenericLogsHeader logsHeader)
    {
      logsHeader = null;

      //CRC is the last 2 bytes
      var crcGenerator = new Crc16();
      // The CRC covers every byte except the trailing two, which hold the stored value.
      ushort expectedCRC = BitConverter.ToUInt16(data, data.Length - 2);

      if (crcGenerator.ComputeChecksum(data.Take(data.Length - 2).ToArray(), 0) != expectedCRC)
        return TargetingStrings.WrongGenericLogsHeaderCRC;

      var logsHeaderObj = new GenericLogsHeader();

      int index = 0;
      logsHeaderObj.Version = data[index];
      index++;

      // These are the same two bytes that were read at address 1 to size the header.
      logsHeaderObj.HeaderLength = BitConverter.ToUInt16(data, index);
      index += 2;

      logsHeaderObj.LogsCount = BitConverter.ToUInt16(data, index);
      index += 2;

      logsHeaderObj.LogsCRC = BitConverter.ToUInt32(data, index);
      index += 4;

      // Layout: version (1), length (2), count (2), logs CRC (4), spare bytes, CRC (2). A 20-byte
      // header leaves 20 − 9 − 2 = 9 spare bytes.
      int spareLength = logsHeaderObj.HeaderLength - index - 2; //2 bytes of CRC
      logsHeaderObj.SpareBytes = new byte[spareLength];
      index += logsHeaderObj.SpareBytes.Length;

      logsHeaderObj.CRC = BitConverter.ToUInt16(data, index);

      logsHeader = logsHeaderObj;
      return null;
    }

    /// <summary>
    /// Info block layout: device UUID (8 bytes), kind (1), version (1), total header length (2),
    /// which fills the 12 bytes read first.
    /// </summary>
    private string TryParseLogHeaderInfo(byte[] data, out LogHeaderInfo headerInfo)
    {
      headerInfo = null;

      if (data.Length < 12)
        return string.Format(TargetingStrings.ReceivedNBytesInsteadOf, data.Length, 12);

      var headerInfoObj = new LogHeaderInfo();

      int index = 0;
      headerInfoObj.DeviceUUID = BitConverter.ToUInt64(data, index);
      index += 8;

      headerInfoObj.LogKind = (LogKind)data[index];
      index++;

      headerInfoObj.Version = data[index];
      index++;

      headerInfoObj.Length = BitConverter.ToUInt16(data, index);

      //invalid length
      if (headerInfoObj.Length <= 12 || headerInfoObj.Length > MAX_HEADER_LENGTH)
      {
        headerInfo = null;
        return TargetingStrings.InvalidHeaderLength;
      }

      headerInfo = headerInfoObj;
      return null;
    }

    #endregion
  }
}
