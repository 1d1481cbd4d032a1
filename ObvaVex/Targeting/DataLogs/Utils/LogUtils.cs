using ObvaVex.Commissioning;
using ObvaVex.Targeting.DataLogs;
using ObvaVex.Targeting.DataLogs.Headers;
using ObvaVex.Targeting.Resources;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

  namespace ObvaVex.Targeting.DataLogs.Utils
{
  /// <summary>
  /// Class <see cref="LogUtils"/> used to collect some methods to handle logs.
  /// </summary>
  public static class LogUtils
  {
    /// <summary>
    /// Method used to parse a set of bytes in a log header
    /// </summary>
    /// <param name="data">Stream of bytes.</param>
    /// <param name="headerInfo">Log Header.</param>
    /// <param name="logHeader">Reference to a generic log header.</param>
    public static string TryParseLogHeader(byte[] data, LogHeaderInfo headerInfo, out BaseLogHeader logHeader)
    {
      logHeader = null;
      if (data.Length != headerInfo.Length)
      {
        return string.Format(TargetingStrings.ReceivedNBytesInsteadOf, data.Length, headerInfo.Length);
      }

      ushort hdrCrc = System.BitConverter.ToUInt16(data.Skip(data.Length - 2).ToArray(), 0);
      Crc16 crcComputator = new Crc16();
      ushort calcCrc = crcComputator.ComputeChecksum(data.Take(data.Length - 2).ToArray(), 0);

      if (hdrCrc != calcCrc)
      {
        return string.Format(TargetingStrings.CRCErrorParsingLogHeader, headerInfo.LogKind);
      }

      byte[] headerBytes = data.Slice(12, headerInfo.Length - 12);
      switch (headerInfo.LogKind)
      {
        case LogKind.Periodic:
          logHeader = ParsePeriodicLogHeader(headerBytes);
          break;
        case LogKind.Event:
          logHeader = ParseEventLogHeader(headerBytes);
          break;
        default:
          return string.Format(TargetingStrings.LogKindNotValid, headerInfo.LogKind);
      }
      logHeader.Info = headerInfo;
      logHeader.CRC = hdrCrc;
      return null;
    }

    /// <summary>
    /// Method used to parse a sequence of bytes in a periodic log header
    /// </summary>
    /// <param name="data">Sequence of bytes.</param>
    /// <returns>An instance of <see cref="PeriodicLogHeader"/>.</returns>
    private static PeriodicLogHeader ParsePeriodicLogHeader(byte[] data)
    {
      PeriodicLogHeader header = new PeriodicLogHeader(ParseEventLogHeader(data));

      int index = 18;
      header.SampleTime = System.BitConverter.ToUInt32(data, index);
      index += 4;
      header.StartLogTime = System.BitConverter.ToUInt32(data, index);
      index += 4;
      header.LastLogTime = System.BitConverter.ToUInt32(data, index);

      return header;
    }

    /// <summary>
    /// Method used to parse a sequence of bytes in an event based log header
    /// </summary>
    /// <param name="data">Sequence of bytes.</param>
    /// <returns>An instance of <see cref="EventLogHeader"/>.</returns>
    private static EventLogHeader ParseEventLogHeader(byte[] data)
    {
      EventLogHeader header = new EventLogHeader();
      int index = 0;
      header.LogID = System.BitConverter.ToUInt16(data, index);
      index += 2;
      header.SamplesCount = System.BitConverter.ToUInt32(data, index);
      index += 4;
      header.SampleLength = System.BitConverter.ToUInt32(data, index);
      index += 4;
      header.CurrentSamplesCount = System.BitConverter.ToUInt32(data, index);
      index += 4;
      header.LastSampleIndex = System.BitConverter.ToUInt32(data, index);
      header.SpareBytes = new byte[4];
      return header;
    }
  }

}
