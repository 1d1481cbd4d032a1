/*
 * A plain Modbus message: a function code and its data, as the standard function codes and the
 * slaves' exception replies carry them.
 */
using System;
using System.Linq;

namespace ObvaVex.Modbus.Message
{
    /// <summary>
    /// A plain Modbus message
    /// </summary>
    public class ModbusMessage : IModbusMessage
    {
        #region Constructors

        /// <summary>
        /// Creates an empty message, to be filled by <see cref="Initialize"/>
        /// </summary>
        public ModbusMessage()
        {
        }

        /// <summary>
        /// Creates a message for a slave
        /// </summary>
        public ModbusMessage(byte slaveAddress, byte functionCode, byte[] data)
        {
            SlaveAddress = slaveAddress;
            FunctionCode = functionCode;
            Data = data;
        }

        #endregion

        #region Getter / Setters

        /// <inheritdoc />
        public byte FunctionCode { get; set; }

        /// <inheritdoc />
        public byte SlaveAddress { get; set; }

        /// <inheritdoc />
        public ushort TransactionId { get; set; }

        /// <summary>
        /// Gets the data that follows the function code
        /// </summary>
        public byte[] Data { get; private set; } = new byte[0];

        /// <inheritdoc />
        public byte[] ProtocolDataUnit => new[] { FunctionCode }.Concat(Data).ToArray();

        /// <inheritdoc />
        public byte[] MessageFrame => new[] { SlaveAddress }.Concat(ProtocolDataUnit).ToArray();

        #endregion

        #region Methods

        /// <inheritdoc />
        public void Initialize(byte[] frame)
        {
            if (frame == null || frame.Length < 2)
                throw new ArgumentException("The frame is too short", nameof(frame));
            SlaveAddress = frame[0];
            FunctionCode = frame[1];
            Data = frame.Skip(2).ToArray();
        }

        #endregion
    }
}
