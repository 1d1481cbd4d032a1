/* The OpenDocument web service: the app opens the document that a web screen asks for. */
using ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response;
using System.Net;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web service that opens a document
    /// </summary>
    public abstract class BaseOpenDocumentService : IAtviseResponseService
    {
        /// <summary>
        /// Compose response to an OpenDocument request.
        /// </summary>
        /// <param name="request">Request to handle.</param>
        /// <returns>Response to be sent to the web screen.</returns>
        public object ComposeAtviseResponse(HttpListenerRequest request)
        {
            bool opened = CreateRequestedViewModel(new AtviseRequestDAL<OpenDocumentRequest>().ReadAtviseRequestData(request));
            return new CurrentStatusResponse { result = opened ? CurrentStatusResult.processed : CurrentStatusResult.notProcessed };
        }

        /// <summary>
        /// Opens the document asked for.
        /// </summary>
        /// <param name="openDocumentRequest">The request.</param>
        /// <returns>True if the document was opened.</returns>
        protected abstract bool CreateRequestedViewModel(OpenDocumentRequest openDocumentRequest);
    }
}
