using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Implements a web service for OpenDisplay <see cref="IAtviseResponseService"/> service.
    /// </summary>
    public class OpenDisplayService : IAtviseResponseService
    {
        private readonly AtviseManager atviseManager;

        /// <summary>
        /// Initialize an instance of <see cref="OpenDisplayService"/>.
        /// </summary>
        /// <param name="atviseManager">Manager notified of the displays to open.</param>
        public OpenDisplayService(AtviseManager atviseManager)
        {
            if (atviseManager == null) throw new ArgumentNullException(nameof(atviseManager));
            this.atviseManager = atviseManager;
        }

        /// <summary>
        /// Compose response to an OpenDisplay request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to Atvise.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            var dal = new OpenDisplayDAL();
            var atviseRequest = dal.ReadAtviseRequestData(request);

            atviseManager.NotifyOpenDisplayRequested(atviseRequest);
            atviseManager.AddDisplayToStack(atviseRequest.displayName);

            var response = new OpenDisplayResponse
            {
                result = NavigateToResponseResult.shown
            };

            return response;
        }
    }
}
