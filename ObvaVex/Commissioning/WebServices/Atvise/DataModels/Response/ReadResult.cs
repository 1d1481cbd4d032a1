/* The value of one parameter read for a web screen (error 0 when the parameter is known). */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Converters;
using System;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class ReadResult
    {
        public object value { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public ReadStatus status { get; set; }

        public int error { get; set; }

        [JsonConverter(typeof(AtviseDateConverter))]
        public DateTime timestamp { get; set; }

        public string description { get; set; }
    }
}
