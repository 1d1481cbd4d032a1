/*
 * Builds a fixed three-byte request body, made of the function code followed by two zero bytes.
 * The full frame is that body with the slave address in front, and both are rebuilt on every
 * property read.
 */
using System.Collections.Generic;
using System.ComponentModel.Design;

using ObvaVex.Modbus.Message;

namespace Rendarel.Modbus
{
    public class ModbusDateTimeRequest : IModbusMessage
    {
        #region Constant

        /// <summary>
        /// The default function code; FunctionCode can be reassigned, and both frames use its
        /// current value.
        /// </summary>
        private const byte FUNCTION_CODE = 105;

        #endregion

        public byte FunctionCode { get; set; } = FUNCTION_CODE;

        public byte SlaveAddress { get; set; }

        public ushort TransactionId { get;set; }

        public byte[] MessageFrame
        {
            get
            {
                // For example, slave 7 gives the frame {7, 105, 0, 0}.
                var targetFrame = new List<byte> { this.SlaveAddress };
                targetFrame.AddRange(this.ProtocolDataUnit);
                return targetFrame.ToArray();
            }
        }

        public byte[] ProtocolDataUnit
        {
            get
            {
                var outputFrame = new List<byte> { this.FunctionCode };
                // Two zero bytes always follow the function code.
                outputFrame.AddRange((new byte[2]));
                return outputFrame.ToArray();
            }
        }

        public ModbusDateTimeRequest(byte slaveAddress)
            => SlaveAddress = slaveAddress;

        public void Initialize(byte[] frame)
        {
        }
    }
}
