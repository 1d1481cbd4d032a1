using System;

using System.Collections.Generic;
using System.Linq;

using ObvaVex.Modbus.Message;

namespace Rendarel.Modbus
{
	public class ModbusReadFileResponse : IModbusMessage
	{
		/// <summary>
		/// Gets the read file record data.
		/// </summary>
		public ModbusReadFileData Data { get; private set; }

		/// <summary>
		/// Gets the read file record data.
		/// </summary>
		public byte[] FirstSubResponseData
		{
			get
			{
				return Data?.GroupsSubResponses?.FirstOrDefault()?.RecordData;
			}
		}

		/// <summary>
		/// Gets the message frame. The MessageFrame is composed of.
		/// Example: [SlaveAddress][FuncCode][ReadByteNo][AllReadBytes][CHI][CLO]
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
				pdu.Add(ResponseDataLength);
				pdu.AddRange(Data.NetworkBytes);
				return pdu.ToArray();
			}
		}

		public ushort TransactionId { get; set; }

		/// <summary>
		/// Gets the function code.
		/// </summary>
		public byte FunctionCode { get; set; }

		/// <summary>
		/// Gets the ResponseDataLength.
		/// </summary>
		public byte ResponseDataLength { get; set; }

		/// <summary>
		/// Gets the slave address.
		/// </summary>
		public byte SlaveAddress { get; set; }

		/// <summary>
		/// Initialize the ModbusReadFileResponse instance fields from the MessageFrame.
		/// </summary>
		/// <param name="frame">MessageFrame of ModbusReadFileResponse packet.</param>
		public void Initialize(byte[] frame)
		{
			if (frame == null)
				throw new ArgumentNullException("frame");
			if (frame.Length < 3 || frame.Length < 3 + frame[2]) // Slava + Function + ByteCount
				throw new ArgumentException("frame");

			SlaveAddress = frame[0];
			FunctionCode = frame[1];
			ResponseDataLength = frame[2];

			Data = new ModbusReadFileData(frame.Skip(3).Take(ResponseDataLength).ToArray());
		}
	}
}
