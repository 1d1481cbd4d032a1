/* The answer to a Subscribedata request: one result for each address, in the order asked. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Response
{
    public class SubscribedataResponse
    {
        public SubscribedataResponseResult[] result { get; set; }
    }
}
