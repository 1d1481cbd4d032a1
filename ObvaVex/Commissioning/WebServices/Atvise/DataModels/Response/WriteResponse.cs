/* The answer to a Write request: one result for each address, in the order asked. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class WriteResponse
    {
        public WriteResult[] result { get; set; }
    }
}
