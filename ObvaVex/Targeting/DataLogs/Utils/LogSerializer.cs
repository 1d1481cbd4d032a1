/*
 * Writes device logs as CSV text or as JSON. The CSV starts with the device-wide clock and
 * location rows. For each log it then writes a block of identity rows, a header row of UTC
 * timestamps taken from the first variable, and one row per variable with its values in the same
 * column order. Empty rows separate the blocks. The JSON forms go through CloudLogsInfo, and the
 * formatted flag picks between two JsonUtils calls.
 */
using System.IO;
using System.Linq;
using System.Text;
using CsvHelper;
using ObvaVex.Communication;
using ObvaVex.Utils;

namespace ObvaVex.Targeting.DataLogs.Utils
{
  public static class LogSerializer
  {
    #region CSV

    /*Layout:
        DeviceTime      2020-2-2 11:22:33
        RetrievingTime  2020-2-2 11:22:36

        DeviceUUID  1234567890ABCDEF
        Name        Log1
        ID          1
        Kind        Event

        TimeStamp/Name  Val1    Val2 ...
                        1       s
                        2       ab
                        ...
        */

    public static string ToCSV(this DeviceLogs deviceLogs)
    {
      // CsvWriter writes into the StringBuilder through the StringWriter, and both are disposed
      // before the text is read.
      var sb = new StringBuilder();

      using (var writer = new StringWriter(sb))
      using (var csv = new CsvWriter(writer))
      {
        csv.WriteField("DeviceTime");
        csv.WriteField(deviceLogs.DeviceTimeUTC);
        csv.NextRecord();

        csv.WriteField("RetrievingTime");
        csv.WriteField(deviceLogs.RetrievingTimeUTC);
        csv.NextRecord();

        csv.WriteField("TimeAdjustment");
        csv.WriteField(deviceLogs.TimeAdjustment);
        csv.NextRecord();

        csv.WriteField("Geolocation");
        csv.WriteField(deviceLogs.Geolocation);
        csv.NextRecord();

        csv.NextRecord();

        foreach (var log in deviceLogs.Logs)
        {
          csv.WriteField("DeviceUUID");
          // Padded to 16 hex digits, so 255 becomes 00000000000000FF.
          csv.WriteField($"{log.DeviceUUID:X16}");
          csv.NextRecord();

          csv.WriteField("Name");
          csv.WriteField(log.Name);
          csv.NextRecord();

          csv.WriteField("ID");
          csv.WriteField(log.ID);
          csv.NextRecord();

          csv.WriteField("Kind");
          csv.WriteField(log.Kind.ToString());
          csv.NextRecord();

          csv.NextRecord();
          // The corner cell labels the variable names and the timestamp columns that follow on the
          // same row.
          csv.WriteField("Name/TimeStamp");

          // Only the first variable's timestamps label the columns; with no variables, the header
          // row holds just the corner cell.
          string[] timeStrings = log.Variables.FirstOrDefault()?.Samples.Select(item => item.DateTimeUTC).ToArray();

          if (timeStrings != null)
          {
            foreach (var time in timeStrings)
              csv.WriteField(time);
          }

          csv.NextRecord();

          foreach (var variable in log.Variables)
          {
            csv.WriteField(variable.Name);

            foreach (var item in variable.Samples)
              csv.WriteField(item.Value ?? string.Empty);

            csv.NextRecord();
          }

          csv.NextRecord();
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// Builds the whole text in memory, then writes it, replacing any existing file.
    /// </summary>
    public static void ToCSV(this DeviceLogs deviceLogs, string filePath)
    {
      string csv = deviceLogs.ToCSV();
      File.WriteAllText(filePath, csv);
    }

    #endregion

    #region Json

    /// <summary>
    /// These DeviceLogs overloads pass no UUID, so the cloud UUID is 0 when there are no logs.
    /// </summary>
    public static string ToJson(this DeviceLogs deviceLogs, bool formatted = true)
      => new CloudLogsInfo(deviceLogs).ToJson(formatted);

    public static void ToJson(this DeviceLogs deviceLogs, string filePath, bool formatted = true)
        => new CloudLogsInfo(deviceLogs).ToJson(filePath, formatted);

    public static string ToJson(this CloudLogsInfo cloudLogsInfo, bool formatted = true)
    {
      string jsonString;

      // Formatted output uses SerializeObject and unformatted output uses ToJson; the file
      // overload below keeps the same pairing.
      if (formatted)
        jsonString = JsonUtils.SerializeObject(cloudLogsInfo);
      else
        jsonString = JsonUtils.ToJson(cloudLogsInfo);

      return jsonString;
    }

    public static void ToJson(this CloudLogsInfo cloudLogsInfo, string filePath, bool formatted = true)
    {
      if (formatted)
        JsonUtils.SerializeObject(cloudLogsInfo, filePath);
      else
        JsonUtils.ToJson(cloudLogsInfo, filePath);
    }
    #endregion
  }
}
