/*
 * Modbus RTU framing: the slave address, the PDU and a CRC-16 (low byte first). The length of a
 * reply is known from its function code, its byte count or the length stated by the reply type.
 */
using System.Linq;
using ObvaVex.Modbus.Message;

namespace ObvaVex.Modbus.IO
{
    /// <summary>
    /// Modbus RTU framing
    /// </summary>
    public class ModbusRtuTransport : ModbusTransport
    {
        #region Constructors

        /// <summary>
        /// Creates the transport over <paramref name="streamResource"/>
        /// </summary>
        public ModbusRtuTransport(IStreamResource streamResource) : base(streamResource)
        {
        }

        #endregion

        #region Methods

        /// <inheritdoc />
        protected override void Write(IModbusMessage request)
        {
            var frame = request.MessageFrame;
            var crc = Crc(frame, frame.Length);
            var data = frame.Concat(new[] { (byte)crc, (byte)(crc >> 8) }).ToArray();
            StreamResource.Write(data, 0, data.Length);
        }

        /// <inheritdoc />
        protected override byte[] ReadResponse(IModbusMessage request, int pduLength)
        {
            var frame = Read(2);
            var functionCode = frame[1];
            if ((functionCode & 0x80) != 0)
                frame = frame.Concat(Read(1)).ToArray();
            else if (functionCode == 5 || functionCode == 6 || functionCode == 15 || functionCode == 16)
                frame = frame.Concat(Read(4)).ToArray();
            else if (functionCode <= 4 || functionCode == 17 || functionCode == 20 || functionCode == 105)
                frame = ReadCounted(frame, 0);
            else if (pduLength > 0)
                frame = frame.Concat(Read(pduLength - 1)).ToArray();
            else
                frame = ReadCounted(frame, 1);

            var crc = Read(2);
            var expected = Crc(frame, frame.Length);
            if (crc[0] != (byte)expected || crc[1] != (byte)(expected >> 8))
                throw new ModbusException("Wrong CRC in the reply");
            return frame;
        }

        // Reads the fixed bytes that precede the byte count, the count and the bytes it counts
        private byte[] ReadCounted(byte[] frame, int fixedBytes)
        {
            var head = Read(fixedBytes + 1);
            return frame.Concat(head).Concat(Read(head[fixedBytes])).ToArray();
        }

        // CRC-16 of Modbus RTU (polynomial 0xA001 reflected, start 0xFFFF)
        private static ushort Crc(byte[] data, int length)
        {
            ushort crc = 0xFFFF;
            for (var i = 0; i < length; i++)
            {
                crc ^= data[i];
                for (var bit = 0; bit < 8; bit++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            return crc;
        }

        #endregion
    }
}
