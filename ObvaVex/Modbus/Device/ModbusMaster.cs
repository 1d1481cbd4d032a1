/*
 * A Modbus master: reads and writes coils and registers (FC 1-4, 15, 16) and sends custom
 * messages.
 */
using System;
using System.Linq;
using ObvaVex.Modbus.IO;
using ObvaVex.Modbus.Message;

namespace ObvaVex.Modbus.Device
{
    /// <summary>
    /// A Modbus master
    /// </summary>
    public abstract class ModbusMaster : ModbusDevice
    {
        #region Constructors

        /// <summary>
        /// Creates the master over <paramref name="transport"/>
        /// </summary>
        protected ModbusMaster(ModbusTransport transport) : base(transport)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads coils (FC 1)
        /// </summary>
        public bool[] ReadCoils(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => ReadBits(slaveAddress, 1, startAddress, numberOfPoints);

        /// <summary>
        /// Reads discrete inputs (FC 2)
        /// </summary>
        public bool[] ReadInputs(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => ReadBits(slaveAddress, 2, startAddress, numberOfPoints);

        /// <summary>
        /// Reads holding registers (FC 3)
        /// </summary>
        public ushort[] ReadHoldingRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => ReadWords(slaveAddress, 3, startAddress, numberOfPoints);

        /// <summary>
        /// Reads input registers (FC 4)
        /// </summary>
        public ushort[] ReadInputRegisters(byte slaveAddress, ushort startAddress, ushort numberOfPoints)
            => ReadWords(slaveAddress, 4, startAddress, numberOfPoints);

        /// <summary>
        /// Writes coils (FC 15)
        /// </summary>
        public void WriteMultipleCoils(byte slaveAddress, ushort startAddress, bool[] data)
        {
            var bytes = new byte[(data.Length + 7) / 8];
            for (var i = 0; i < data.Length; i++)
                if (data[i])
                    bytes[i / 8] |= (byte)(1 << (i % 8));
            Write(slaveAddress, 15, startAddress, (ushort)data.Length, bytes);
        }

        /// <summary>
        /// Writes holding registers (FC 16)
        /// </summary>
        public void WriteMultipleRegisters(byte slaveAddress, ushort startAddress, ushort[] data)
            => Write(slaveAddress, 16, startAddress, (ushort)data.Length, data.SelectMany(w => new[] { (byte)(w >> 8), (byte)w }).ToArray());

        /// <summary>
        /// Sends a custom request and reads its reply as a <typeparamref name="TResponse"/>
        /// </summary>
        public TResponse ExecuteCustomMessage<TResponse>(IModbusMessage request) where TResponse : IModbusMessage, new()
            => Transport.UnicastMessage<TResponse>(request);

        private bool[] ReadBits(byte slaveAddress, byte functionCode, ushort startAddress, ushort count)
        {
            var data = Read(slaveAddress, functionCode, startAddress, count, (count + 7) / 8);
            return Enumerable.Range(0, count).Select(i => (data[i / 8] & (1 << (i % 8))) != 0).ToArray();
        }

        private ushort[] ReadWords(byte slaveAddress, byte functionCode, ushort startAddress, ushort count)
        {
            var data = Read(slaveAddress, functionCode, startAddress, count, count * 2);
            return Enumerable.Range(0, count).Select(i => (ushort)((data[i * 2] << 8) | data[i * 2 + 1])).ToArray();
        }

        // Sends a read request and gives the data bytes of the reply, checked against their count
        private byte[] Read(byte slaveAddress, byte functionCode, ushort startAddress, ushort count, int byteCount)
        {
            var request = new ModbusMessage(slaveAddress, functionCode, Words(startAddress, count));
            var response = Transport.UnicastMessage<ModbusMessage>(request);
            if (response.Data.Length != byteCount + 1 || response.Data[0] != byteCount)
                throw new ModbusException("Wrong byte count in the reply", response);
            return response.Data.Skip(1).ToArray();
        }

        // Sends a write request and checks that the reply echoes its address and count
        private void Write(byte slaveAddress, byte functionCode, ushort startAddress, ushort count, byte[] values)
        {
            var data = Words(startAddress, count).Concat(new[] { (byte)values.Length }).Concat(values).ToArray();
            var response = Transport.UnicastMessage<ModbusMessage>(new ModbusMessage(slaveAddress, functionCode, data));
            if (!response.Data.SequenceEqual(Words(startAddress, count)))
                throw new ModbusException("The reply does not echo the write", response);
        }

        private static byte[] Words(ushort first, ushort second)
            => new[] { (byte)(first >> 8), (byte)first, (byte)(second >> 8), (byte)second };

        #endregion
    }
}
