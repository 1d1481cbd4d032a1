/*
 * Builds a request that names an area as a big-endian 16-bit value at frame indices 3 and 4. The
 * parameterless constructor builds no frame and serves the response subclass.
 */
using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class ReleaseForDefinedAreaRequest : BootLoaderMessage
    {
        protected ushort area;
        public ushort Area => area;

        public ReleaseForDefinedAreaRequest()
        {
        }

        public ReleaseForDefinedAreaRequest(ushort area)
        {
            BuildFrame(4, 11);
            this.area = area;
            // For example, area 0x0102 puts 0x01 at index 3 and 0x02 at index 4.
            MessageFrame[3] = BigEndianBytesConverter.Instance.GetBytes(area)[0];
            MessageFrame[4] = BigEndianBytesConverter.Instance.GetBytes(area)[1];
        }
    }
}
