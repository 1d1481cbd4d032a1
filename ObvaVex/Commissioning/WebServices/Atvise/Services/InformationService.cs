using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for <see cref="Information"/> service.
    /// </summary>
    public class InformationService : IAtviseResponseService
    {
        /// <summary>
        /// Compose response to an Information request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to Atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            return new InfoResult();
        }
    }
}
