/*
 * Answers an alarms request by reading which lists the request asks for, then turning each active
 * or historical alarm from the workspace designer into a response entry. Each entry's end time
 * comes from searching the full alarm log for the earliest later occurrence of the same code whose
 * status integer is 1. If there is no such occurrence, the end is the target's minimum date. A
 * list that is not requested stays the empty array the response starts with.
 */
using ObvaVex.Commissioning.BusinessModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for GetAlarms <see cref="IAtviseResponseService"/> service. 
    /// </summary>
    public class GetAlarmsService : IAtviseResponseService
    {
        private readonly WorkspaceDesignerViewModel workspaceDesigner;

        public GetAlarmsService(WorkspaceDesignerViewModel workspaceDesigner)
        {
            if (workspaceDesigner == null) throw new ArgumentNullException(nameof(workspaceDesigner));
            this.workspaceDesigner = workspaceDesigner;
        }

        /// <summary>
        /// Compose response to a GetAlarms request.
        /// </summary>
        /// <param name="request">request to handle</param>
        /// <returns>response to be sent to Atvise</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var requestDAL = new GetAlarmsRequestDAL();
            var atviseRequest = requestDAL.ReadAtviseRequestData(request);

            var response = new GetAlarmsResponse();
            // Active alarms are gathered only when the request's getActive flag is set; otherwise
            // response.active stays empty.
            if (atviseRequest.getActive)
            {
                var alarms = workspaceDesigner.GetActiveAlarms();
                var atviseAlarms = (new List<AtviseAlarm>(capacity: alarms.Count()));

                // GetAlarms is called once per alarm, so the full alarm log is fetched again for
                // every entry.
                foreach (var alarm in alarms)
                    atviseAlarms.Add(CreateAtviseAlarm(alarm, workspaceDesigner.GetAlarms()));

                response.active = atviseAlarms.ToArray();
            }

            // History works the same way as the active list but is controlled by getHistory; both
            // lists may be filled in one response.
            if (atviseRequest.getHistory)
            {
                var alarms = workspaceDesigner.GetAlarmsHistory();
                var atviseAlarms = (new List<AtviseAlarm>(capacity: alarms.Count()));

                foreach (var alarm in alarms)
                    atviseAlarms.Add(CreateAtviseAlarm(alarm, workspaceDesigner.GetAlarms()));

                response.history = atviseAlarms.ToArray();
            }

            return response;
        }

        /// <summary>
        /// Builds one response entry: the code is converted to int and the start comes from the
        /// alarm's own date. Timestamps are compared as strings with string.Compare, which is
        /// culture-sensitive by default. Example: an alarm with code 5 at T1, and log entries with
        /// code 5 at T2 and T3, both status 1, where T1 &lt; T2 &lt; T3. The log is ordered by
        /// timestamp, so the entry gets end T2.
        /// </summary>
        private static AtviseAlarm CreateAtviseAlarm(Alarm alarm, IEnumerable<Alarm> alarms)
        {
            var atviseAlarm = new AtviseAlarm()
            {
                code = Convert.ToInt32(alarm.Code.Value)
            };

            // get the occurrence that ends the alarm
            var alarmEnd = from a in alarms.OrderBy(a => a.TimeStamp.Value)
                           where a.Code.Value == alarm.Code.Value && string.Compare(a.TimeStamp.Value, alarm.TimeStamp.Value) > 0 && a.Status?.ValueUnion?.INT == 1
                           select a;

            // When no later matching occurrence exists, FirstOrDefault gives null and the end
            // falls back to Targeting.DateAndTime.MinValue.
            atviseAlarm.end = alarmEnd.FirstOrDefault()?.TimeStamp.ValueUnion.Value.DATE ?? Targeting.DateAndTime.MinValue;
            atviseAlarm.start = alarm.TimeStamp.ValueUnion.Value.DATE;

            return atviseAlarm;
        }
    }
}
