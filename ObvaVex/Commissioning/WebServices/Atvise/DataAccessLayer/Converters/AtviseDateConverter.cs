/*
 * Writes a date for a web screen as JavaScript takes it: the milliseconds since 1970-01-01 UTC
 * (a local time is turned to UTC first), and reads it back as a UTC date.
 */
using Newtonsoft.Json;
using ObvaVex.Targeting;
using System;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Converters
{
    /// <summary>
    /// JSON converter of the dates of the web services
    /// </summary>
    public class AtviseDateConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DateTime);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var date = (DateTime)value;
            writer.WriteValue((long)((date.Kind == DateTimeKind.Local ? date.ToUniversalTime() : date) - DateAndTime.MinValue).TotalMilliseconds);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return DateAndTime.MinValue.AddMilliseconds(Convert.ToInt64(reader.Value));
        }
    }
}
