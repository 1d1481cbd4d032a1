/*
 * The data part of a Modbus message.
 */
namespace ObvaVex.Modbus.Data
{
    /// <summary>
    /// The data part of a Modbus message
    /// </summary>
    public interface IModbusMessageDataCollection
    {
        /// <summary>
        /// Gets the bytes as they travel
        /// </summary>
        byte[] NetworkBytes { get; }

        /// <summary>
        /// Gets the number of bytes
        /// </summary>
        byte ByteCount { get; }
    }
}
