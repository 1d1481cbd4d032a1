/* A GetDeviceInfo request of a web screen: the name of the device information asked for. */
namespace ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request
{
    public class GetDeviceInfoRequest
    {
        public string infoName { get; set; }
    }
}
