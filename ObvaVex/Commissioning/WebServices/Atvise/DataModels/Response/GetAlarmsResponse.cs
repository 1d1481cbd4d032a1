/*
 * JSON response to an alarms request: lists of active and historical alarms, each entry a code
 * with start and end times written by AtviseDateConverter.
 */
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Converters;
using Newtonsoft.Json;
using System;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class GetAlarmsResponse
    {
        public AtviseAlarm[] active { get; set; }

        public AtviseAlarm[] history { get; set; }

        /// <summary>
        /// Both lists start empty, so a list that is not requested is sent as an empty array, not
        /// null.
        /// </summary>
        public GetAlarmsResponse()
        {
            active = new AtviseAlarm[0];
            history = new AtviseAlarm[0];
        }
    }

    public class AtviseAlarm
    {
        public int code { get; set; }

        [JsonConverter(typeof(AtviseDateConverter))]
        public DateTime start { get; set; }

        [JsonConverter(typeof(AtviseDateConverter))]
        public DateTime end { get; set; }
    }
}
