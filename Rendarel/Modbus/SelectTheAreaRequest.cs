/*
 * Builds a request that names an area as a big-endian 16-bit value at frame indices 3 and 4. The
 * parameterless constructor leaves the frame unbuilt for the response subclass.
 */
using ObvaVex.Utils;

namespace Rendarel.Modbus
{
    public class SelectTheAreaRequest : BootLoaderMessage
    {
        protected ushort area;
        public ushort Area => area;

        public SelectTheAreaRequest()
        {
        }

        public SelectTheAreaRequest(ushort area)
        {
            BuildFrame(4, 2);
            this.area = area;
            MessageFrame[3] = BigEndianBytesConverter.Instance.GetBytes(this.area)[0];
            MessageFrame[4] = BigEndianBytesConverter.Instance.GetBytes(this.area)[1];
        }
    }
}
