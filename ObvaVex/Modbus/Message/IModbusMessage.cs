/*
 * A Modbus message (request or response) as the transports send and read it.
 */
namespace ObvaVex.Modbus.Message
{
    /// <summary>
    /// A Modbus message
    /// </summary>
    public interface IModbusMessage
    {
        /// <summary>
        /// Gets or sets the function code
        /// </summary>
        byte FunctionCode { get; set; }

        /// <summary>
        /// Gets or sets the address of the slave
        /// </summary>
        byte SlaveAddress { get; set; }

        /// <summary>
        /// Gets or sets the transaction id (Modbus TCP)
        /// </summary>
        ushort TransactionId { get; set; }

        /// <summary>
        /// Gets the slave address followed by the protocol data unit
        /// </summary>
        byte[] MessageFrame { get; }

        /// <summary>
        /// Gets the function code followed by the data
        /// </summary>
        byte[] ProtocolDataUnit { get; }

        /// <summary>
        /// Fills the message from a received frame: the slave address followed by the PDU
        /// </summary>
        void Initialize(byte[] frame);
    }
}
