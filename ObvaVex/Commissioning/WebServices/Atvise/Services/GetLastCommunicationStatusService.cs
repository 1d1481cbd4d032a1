using ObvaVex.Commissioning.Services;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for <see cref="GetLastCommunicationStatus"/> service. 
    /// </summary>
    public class GetLastCommunicationStatusService : IAtviseResponseService
    {
        protected CommunicationStatusService CommunicationStatusService { get; }

        /// <summary>
        /// Initialize an instance of <see cref="GetLastCommunicationStatusService"/>.
        /// </summary>
        /// <param name="communicationStatusService">Service providing the last communication status</param>
        public GetLastCommunicationStatusService(CommunicationStatusService communicationStatusService)
        {
            CommunicationStatusService = communicationStatusService;
        }

        /// <summary>
        /// Compose response to a GetLastCommunicationStatus request.
        /// </summary>
        /// <param name="request">request to handle</param>
        /// <returns>response to be sent to Atvise</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var response = new GetLastCommunicationStatusResponse()
            {
                result = CurrentStatusResult.processed,
                status = CommunicationStatusService.LastStatus,
                date = CommunicationStatusService.LastEditTime
            };

            return response;
        }
    }
}
