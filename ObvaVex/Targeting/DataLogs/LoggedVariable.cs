/*
 * Decodes one variable's value out of each raw log record and keeps the resulting samples ordered
 * by timestamp. The layout supplies the bit offset, data kind, factor and increment. AddSample
 * slices the bytes at that offset and either scales an integer into a floating value or converts
 * the bytes by data kind. LogSample pairs the timestamp with the value and a UTC string, and of
 * the variable's properties only Name and Samples reach JSON.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using ObvaVex.Communication;
using Newtonsoft.Json;

namespace ObvaVex.Targeting.DataLogs
{
  public class LoggedVariable
  {
    #region Private fields

    private readonly List<LogSample> samples = new List<LogSample>();

    #endregion

    #region Public fields

    [JsonIgnore]
    public DataKind DataKind { get; set; }

    public string Name { get; }

    /// <summary>
    /// Returns a new array on each call, so callers cannot change the stored list.
    /// </summary>
    public LogSample[] Samples => samples.ToArray();

    [JsonIgnore]
    public uint BitOffset { get; set; }

    [JsonIgnore]
    public double Factor { get; set; }

    [JsonIgnore]
    public int Increment { get; set; }

    #endregion

    #region Constructor

    public LoggedVariable(string name)
    {
      Name = name;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// A null record yields a sample with a null value, which keeps the timestamp in the series.
    /// </summary>
    public void AddSample(uint timeStamp, byte[] recordData, int bitCount)
    {
      object value = null;

      if (recordData != null)
      {
        var vUnion = new ValueUnion();

        //aplly factor/increment
        if ((DataKind == DataKind.REAL || DataKind == DataKind.LREAL) && Factor != 1)
        {
          // The byte size comes from the caller's bit count, at least 1. Sizes other than 2, 4 or
          // 8 match no case and keep the default union.
          int varSize = Math.Max(1, bitCount / 8);
          byte[] bytes = recordData.Slice((int)(BitOffset / 8), varSize).ToArray();

          switch (varSize)
          {
            case sizeof(short):
              vUnion = new ValueUnion((float)(BitConverter.ToInt16(bytes, 0) * Factor + Increment));
              break;

            case sizeof(int):
              vUnion = new ValueUnion((float)(BitConverter.ToInt32(bytes, 0) * Factor + Increment));
              break;

            case sizeof(long):
              // The eight-byte case keeps double precision; the two smaller cases are narrowed to
              // float.
              vUnion = new ValueUnion(BitConverter.ToInt64(bytes, 0) * Factor + Increment);
              break;
          }
        }
        else
        {
          // The byte size follows the data kind, at least one byte, so a single bit still reads
          // its containing byte.
          int bytesSize = (int)Math.Max(1, DataKind.GetSizeBit() / 8);
          byte[] bytes = recordData.Slice((int)(BitOffset / 8), bytesSize).ToArray();
          // Mask for the bit within that byte: bit offset 29 gives byte 3 and mask 1 << 5 = 32.
          byte bitPosition = (byte)(1 << (int)BitOffset % 8);
          vUnion = DataTypeConverter.ConvertBytes(bytes, DataKind, bitPosition);
        }

        value = vUnion.ToObject(DataKind);
      }

      AddSample(new LogSample(timeStamp, value));
    }

    //(invalid) time stamps aren't guarantees that they're sorted correctly, but he can reorder them
    private void AddSample(LogSample sample)
    {
      // Inserts before the first sample with a later stamp, so equal stamps keep their arrival
      // order. For example, stamps 10 and 30 with 20 arriving give 10, 20, 30.
      int index = samples.IndexOf(item => sample.TimeStamp < item.TimeStamp);

      if (index != -1)
        samples.Insert(index, sample);
      else
        samples.Add(sample);
    }

    #endregion
  }

  public class LogSample : IEquatable<LogSample>
  {
    #region Public fields

    [JsonIgnore]
    public uint TimeStamp { get; }

    [JsonProperty("TimeStamp")]
    public string DateTimeUTC { get; }

    public object Value { get; }

    #endregion

    #region Constructor

    /// <summary>
    /// The UTC string is fixed here from the device-time conversion, and JSON emits it under the
    /// name TimeStamp.
    /// </summary>
    public LogSample(uint timeStamp, object value)
    {
      Value = value;
      TimeStamp = timeStamp;

      var dateTimeUTC = timeStamp.FromDeviceTime();
      DateTimeUTC = XmlConvert.ToString(dateTimeUTC, XmlDateTimeSerializationMode.Utc);
    }

    #endregion

    #region Comparable

    /// <summary>
    /// The hash is the raw timestamp, which stays consistent with Equals because equal samples
    /// share a timestamp.
    /// </summary>
    public override int GetHashCode()
      => (int)TimeStamp;

    public override bool Equals(object obj)
    {
      var sample = obj as LogSample;

      return sample != null && Equals(sample);
    }

    public bool Equals(LogSample other)
      => (other != null && TimeStamp == other.TimeStamp && object.Equals(Value, other.Value));

    #endregion
  }
}
