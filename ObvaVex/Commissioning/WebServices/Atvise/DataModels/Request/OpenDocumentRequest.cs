/* An OpenDocument request of a web screen: the document by keyword or by path, its bookmark and the title of its page. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class OpenDocumentRequest
    {
        public string keyword { get; set; }

        public string path { get; set; }

        public string navBarTitle { get; set; }

        public string bookmark { get; set; }
    }
}
