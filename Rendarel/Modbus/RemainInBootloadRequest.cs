/*
 * Builds a request that carries no data beyond what BuildFrame lays out.
 */
namespace Rendarel.Modbus
{
    public class RemainInBootloadRequest : BootLoaderMessage
    {
        public RemainInBootloadRequest()
        {
            BuildFrame(2, 0);
        }
    }
}
