/*
 * Builds a bootloader request whose frame byte 3 holds the chosen CRC area type.
 */
namespace Rendarel.Modbus
{
    public class CRCDefinedAreaRequest : BootLoaderMessage
    {
        public CRCDefinedAreaRequest(CRCAreaType type)
        {
            BuildFrame(3, 5);
            MessageFrame[3] = (byte) type;
        }
    }
}
