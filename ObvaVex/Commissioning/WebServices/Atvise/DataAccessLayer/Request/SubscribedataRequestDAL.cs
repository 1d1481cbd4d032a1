/* Reads a Subscribedata request: the addresses, as a Read request gives them. */
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request
{
    public class SubscribedataRequestDAL : AtviseRequestDAL<ReadRequest>
    {
    }
}
