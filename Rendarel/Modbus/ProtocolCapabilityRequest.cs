/*
 * Builds a capability request that carries no data beyond what BuildFrame lays out.
 */
namespace Rendarel.Modbus
{
    public class ProtocolCapabilityRequest : BootLoaderMessage
    {
        public ProtocolCapabilityRequest()
        {
            BuildFrame(2 , 3);

        }

    }
}
