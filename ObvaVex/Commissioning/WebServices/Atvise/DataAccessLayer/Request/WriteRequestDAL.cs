/* Reads a Write request. */
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request
{
    /// <summary>
    /// In a query string, address[] and value[] are each repeated once per parameter, in matching
    /// order.
    /// </summary>
    public class WriteRequestDAL : AtviseRequestDAL<WriteRequest>
    {
    }
}
