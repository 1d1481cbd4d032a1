/* Base of the web services whose request the app either processes or not (OpenDocument, SetAppConfig). */
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web services that answer whether the app processed the request
    /// </summary>
    /// <typeparam name="TRequest">Type of the request.</typeparam>
    public abstract class BaseProcessedRequestService<TRequest> : IAtviseResponseService where TRequest : new()
    {
        /// <summary>
        /// Compose response to a request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            bool processed = CreateRequestedViewModel(new AtviseRequestDAL<TRequest>().ReadAtviseRequestData(request));
            return new CurrentStatusResponse { result = processed ? CurrentStatusResult.processed : CurrentStatusResult.notProcessed };
        }

        /// <summary>
        /// Does what the request asks for.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>True if it was done.</returns>
        protected abstract bool CreateRequestedViewModel(TRequest request);
    }
}
