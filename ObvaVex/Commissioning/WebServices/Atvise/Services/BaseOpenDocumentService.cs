/* The OpenDocument web service: the app opens the document that a web screen asks for (its CreateRequestedViewModel). */
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web service that opens a document
    /// </summary>
    public abstract class BaseOpenDocumentService : BaseProcessedRequestService<OpenDocumentRequest>
    {
    }
}
