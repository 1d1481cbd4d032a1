/* Reads a GetDeviceInfo request. */
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request
{
    /// <summary>
    /// Fills infoName from the JSON body or, with no body, the query string.
    /// </summary>
    public class GetDeviceInfoDAL : AtviseRequestDAL<GetDeviceInfoRequest>
    {
    }
}
