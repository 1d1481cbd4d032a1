/* The answer to a Read request: one result for each address, in the order asked. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class ReadResponse
    {
        public ReadResult[] result { get; set; }
    }
}
