using System;

using System.Collections.Generic;
using System.Linq;

using ObvaVex.Modbus.Message;

namespace Rendarel.Modbus
{
	public class ModbusReportSlaveResponse : IModbusMessage
	{
		/// <summary>
		/// Gets the message frame. The MessageFrame is composed of.
		/// Example: [SlaveAddress][FunCode][n][DataByte1]...[DataByteN][CHI][CLO]
		/// </summary>
		public byte[] MessageFrame
		{
			get
			{
				List<byte> frame = new List<byte>();
				frame.Add(SlaveAddress);
				frame.AddRange(ProtocolDataUnit);
				return frame.ToArray();
			}
		}

		public byte[] ProtocolDataUnit
		{
			get
			{
				List<byte> pdu = new List<byte>();
				pdu.Add(FunctionCode);
				pdu.Add(ByteCount);
				pdu.AddRange(Data.NetworkBytes);
				return pdu.ToArray();
			}
		}

		public ModbusReportSlaveData Data { get; set; }

		public ushort TransactionId { get; set; }

		/// <summary>
		/// Gets the function code.
		/// </summary>
		public byte FunctionCode { get; set; }

		/// <summary>
		/// Gets the slave address.
		/// </summary>
		public byte SlaveAddress { get; set; }

		/// <summary>
		/// Gets the ByteCount.
		/// </summary>
		public byte ByteCount { get; set; }

		/// <summary>
		/// Initialize the ModbusReportSlaveResponse instance fields from the MessageFrame.
		/// </summary>
		/// <param name="frame">MessageFrame of ModbusReportSlaveResponse packet.</param>
		public void Initialize(byte[] frame)
		{
			if (frame == null)
				throw new ArgumentNullException("frame");
			if (frame.Length < 3 || frame.Length < 3 + frame[2]) // Slava + Function + ByteCount
				throw new ArgumentException("frame");

			SlaveAddress = frame[0];
			FunctionCode = frame[1];
			ByteCount = frame[2];

			Data = new ModbusReportSlaveData(frame.Skip(3).Take(ByteCount).ToArray());

		}
	}
}
