/*
 * Gathers the device logs' clock, time zone, location and project fields, together with every log
 * in cloud shape, into one object for JSON output. Times are copied as their preformatted UTC
 * strings.
 */
using System;
using System.Linq;

namespace ObvaVex.Targeting.DataLogs.Utils
{
  public class CloudLogsInfo
  {
    #region Public properties

    public string Geolocation { get; }

    public string TimeZone { get; }
    public string TimeZoneName { get; }

    public string DeviceTime { get; }

    public string RetrievingTime { get; }

    public long TimeAdjustment { get; }

    public ulong DeviceUUID { get; }

    public Guid ProjectGuid { get; }

    public string ProjectVersion { get; }

    public uint ModelGeometry { get; }

    public CloudLogData[] Logs { get; }

    #endregion

    #region Constructor

    public CloudLogsInfo(DeviceLogs deviceLogs, ulong defaultUUID = 0)
    {
      Geolocation = deviceLogs.Geolocation.ToString();

      TimeZone = deviceLogs.Timezone;
      TimeZoneName = deviceLogs.TimeZoneName;

      DeviceTime = deviceLogs.DeviceTimeUTC;
      RetrievingTime = deviceLogs.RetrievingTimeUTC;
      TimeAdjustment = deviceLogs.TimeAdjustment;

      // The UUID comes from the first log's header. With no logs, or a null Logs, the given
      // default applies, which is 0 unless one is passed.
      DeviceUUID = deviceLogs.Logs?.FirstOrDefault()?.DeviceUUID ?? defaultUUID;

      ProjectGuid = deviceLogs.ProjectGuid;
      ProjectVersion = deviceLogs.ProjectVersion;
      ModelGeometry = deviceLogs.ModelGeometry;

      // Null when the source Logs is null; each log becomes one CloudLogData in the same order.
      Logs = deviceLogs.Logs?.Select(log => new CloudLogData(log)).ToArray();
    }

    #endregion
  }
}
