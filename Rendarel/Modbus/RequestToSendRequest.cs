/*
 * Builds a request that carries no data beyond what BuildFrame lays out.
 */
namespace Rendarel.Modbus
{
    public class RequestToSendRequest : BootLoaderMessage
    {
        public RequestToSendRequest()
        {
            BuildFrame(2, 4);
        }
    }
}
