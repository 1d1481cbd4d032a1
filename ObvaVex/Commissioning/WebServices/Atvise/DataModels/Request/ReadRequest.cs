/* A Read (or Subscribedata) request of a web screen: the addresses of the parameters. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class ReadRequest
    {
        public string[] address { get; set; }
    }
}
