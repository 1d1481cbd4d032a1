/* A web service of the app's local server: it answers one kind of request of the web screens. */
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Web service that answers a request of the web screens
    /// </summary>
    public interface IAtviseResponseService
    {
        /// <summary>
        /// Compose response to a request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen, as JSON.</returns>
        object ComposeAtviseResponse(HttpListenerRequest request);
    }
}
