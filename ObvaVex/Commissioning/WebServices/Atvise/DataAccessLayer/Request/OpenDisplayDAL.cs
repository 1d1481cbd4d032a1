/* Reads an OpenDisplay request. */
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;

namespace ObvaVex.Commissioning.WebServices.Atvise.DataAccessLayer.Request
{
    /// <summary>
    /// Takes displayName and navBarTitle from the JSON body or from single query-string values.
    /// </summary>
    public class OpenDisplayDAL : AtviseRequestDAL<OpenDisplayRequest>
    {
    }
}
