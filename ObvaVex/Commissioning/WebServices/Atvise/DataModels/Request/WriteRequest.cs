/* A Write request of a web screen: the addresses of the parameters and, at the same index, their new values. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class WriteRequest
    {
        public string[] address { get; set; }

        public object[] value { get; set; }
    }
}
