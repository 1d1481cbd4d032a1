/*
 * Parses a response laid out as slave address, function code, byte count and data. It rebuilds the
 * same layout on demand from those fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ObvaVex.Modbus.Message;

namespace Rendarel.Modbus
{
    public class ModbusDateTimeResponse : IModbusMessage
    {
        public byte FunctionCode { get; set; }

        public byte ByteCount { get; set; }

        public byte SlaveAddress { get; set; }

        public ushort TransactionId { get;set; }

        public ModbusDateTimeData Data { get; set; }

        public byte[] MessageFrame
        {
            get
            {
                var targetFrame = new List<byte> { this.SlaveAddress };
                targetFrame.AddRange(this.ProtocolDataUnit);
                return targetFrame.ToArray();
            }
        }

        public byte[] ProtocolDataUnit
        {
            get
            {
                // ByteCount is written as stored, not recomputed from Data.
                var outputFrame = new List<byte> { this.FunctionCode, this.ByteCount };
                // Data must be set, by Initialize or directly, before this property or
                // MessageFrame is read.
                outputFrame.AddRange(this.Data.NetworkBytes);
                return outputFrame.ToArray();
            }
        }

        public void Initialize(byte[] frame)
        {
            if (frame == null)
            {
                throw new ArgumentNullException("frame");
            }

            // A frame shorter than three bytes throws IndexOutOfRangeException on these reads.
            this.SlaveAddress = frame[0];
            this.FunctionCode = frame[1];
            this.ByteCount = frame[2];
            // Take stops at the end of the frame, so a short frame gives fewer data bytes than
            // ByteCount instead of an error.
            this.Data = new ModbusDateTimeData(frame.Skip(3).Take(this.ByteCount).ToArray());
        }
    }
}
