/* The InvokeCommand web service: the app runs the command that a web screen names; an unknown command is answered as an error. */
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web service that runs an app command
    /// </summary>
    public abstract class BaseInvokeCommandService : IAtviseResponseService
    {
        /// <summary>
        /// Compose response to an InvokeCommand request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            try
            {
                return ComposeAtviseResponse(new AtviseRequestDAL<InvokeCommandRequest>().ReadAtviseRequestData(request));
            }
            catch (ArgumentException)
            {
                return new InvokeCommandResponse { result = InvokeCommandResponseResult.error };
            }
        }

        /// <summary>
        /// Runs the command asked for.
        /// </summary>
        /// <param name="invokeCommandRequest">The request.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        /// <exception cref="ArgumentException">The command is not one of the app.</exception>
        protected abstract InvokeCommandResponse ComposeAtviseResponse(InvokeCommandRequest invokeCommandRequest);
    }
}
