/*
 * Modbus TCP framing: the MBAP header (transaction id, protocol 0, length, unit id) and the PDU,
 * with no CRC.
 */
using System.Linq;
using ObvaVex.Modbus.Message;

namespace ObvaVex.Modbus.IO
{
    /// <summary>
    /// Modbus TCP framing
    /// </summary>
    public class ModbusIpTransport : ModbusTransport
    {
        #region Fields / Attributes

        private ushort transactionId;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the transport over <paramref name="streamResource"/>
        /// </summary>
        public ModbusIpTransport(IStreamResource streamResource) : base(streamResource)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void Write(IModbusMessage request)
        {
            request.TransactionId = ++transactionId;
            var pdu = request.ProtocolDataUnit;
            var length = pdu.Length + 1;
            var header = new byte[] { (byte)(transactionId >> 8), (byte)transactionId, 0, 0, (byte)(length >> 8), (byte)length, request.SlaveAddress };
            var data = header.Concat(pdu).ToArray();
            StreamResource.Write(data, 0, data.Length);
        }

        /// <inheritdoc />
        protected override byte[] ReadResponse(IModbusMessage request, int pduLength)
        {
            var header = Read(6);
            var frame = Read((header[4] << 8) | header[5]);
            if (((header[0] << 8) | header[1]) != request.TransactionId || frame.Length < 2)
                throw new ModbusException("The reply does not belong to the request");
            return frame;
        }

        #endregion
    }
}
