/*
 * Wraps a raw byte array as Modbus message data; the byte count is the array length cast to a
 * byte.
 */
using ObvaVex.Modbus.Data;

namespace Rendarel.Modbus
{
    public class ModbusDateTimeData: IModbusMessageDataCollection
    {
        public byte[] NetworkBytes { get; }

        public byte ByteCount => (byte)this.NetworkBytes.Length;

        public ModbusDateTimeData(byte[] bytes) => this.NetworkBytes = bytes;
    }
}
