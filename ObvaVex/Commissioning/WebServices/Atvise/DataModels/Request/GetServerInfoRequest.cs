/* A GetServerInfo request of a web screen: the name of the server information asked for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class GetServerInfoRequest
    {
        public string infoName { get; set; }
    }
}
