/* The SetAppConfig web service: the app takes the setting that a web screen gives. */
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web service that sets an app setting
    /// </summary>
    public abstract class BaseSetAppConfigService : IAtviseResponseService
    {
        /// <summary>
        /// Compose response to a SetAppConfig request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            bool set = CreateRequestedViewModel(new AtviseRequestDAL<SetAppConfigRequest>().ReadAtviseRequestData(request));
            return new CurrentStatusResponse { result = set ? CurrentStatusResult.processed : CurrentStatusResult.notProcessed };
        }

        /// <summary>
        /// Sets the setting asked for.
        /// </summary>
        /// <param name="setAppConfigRequest">The request.</param>
        /// <returns>True if the setting was taken.</returns>
        protected abstract bool CreateRequestedViewModel(SetAppConfigRequest setAppConfigRequest);
    }
}
