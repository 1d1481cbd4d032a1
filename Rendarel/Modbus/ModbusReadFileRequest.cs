using System.Collections.Generic;

using ObvaVex;
using ObvaVex.Utils;
using ObvaVex.Modbus.Message;

namespace Rendarel.Modbus
{
	public class ModbusReadFileRequest : IModbusMessage
	{
		private const byte FUNCTION_CODE = (byte)20;
		private const byte BYTE_COUNT = 7;
		private const byte REFERENCE_TYPE = 6;

		/// <summary>
		/// Gets the slave address for this message.
		/// </summary>
		public byte SlaveAddress { get; set; }

		/// <summary>
		/// Gets the message frame.
		/// Example: [SlaveAddress][FunctionCode][RegisterStart][RegisterEnd][CheckHi][CheckLo]
		/// </summary>
		public byte[] MessageFrame
		{
			get
			{
				List<byte> frame = new List<byte> { SlaveAddress};

				frame.AddRange(ProtocolDataUnit);

				return frame.ToArray();
			}
		}

		public byte[] ProtocolDataUnit
		{
			get
			{
				List<byte> pdu = new List<byte> { this.FunctionCode, BYTE_COUNT};
				pdu.AddRange(SubRequest);

				return pdu.ToArray();
			}
		}

		public ushort TransactionId { get; set; }

		public byte[] SubRequest { get; set; }

		public byte FunctionCode { get; set; } = FUNCTION_CODE;

		/// <summary>
		/// Read File Record operation.
		/// </summary>
		/// <param name="fileNumber">File id.</param>
		/// <param name="recordOffset">Record identifier.</param>
		/// <param name="recordsCount">RecordsCount bytes to read.</param>
		public ModbusReadFileRequest(byte slaveAddress, ushort fileNumber, ushort recordOffset, ushort recordsCount)
		{
			SlaveAddress = slaveAddress;

			List<byte> subReq = new List<byte>();
			subReq.Add(REFERENCE_TYPE);
			subReq.AddRange(BigEndianBytesConverter.Instance.GetBytes(fileNumber));
			subReq.AddRange(BigEndianBytesConverter.Instance.GetBytes(recordOffset));
			subReq.AddRange(BigEndianBytesConverter.Instance.GetBytes(recordsCount));

			this.SubRequest = subReq.ToArray();
		}

		/// <summary>
		/// Initialize the ModbusReadFileRequest instance fields from the bytes.
		/// </summary>
		/// <param name="frame">Bytes of ModbusReadFileRequest command.</param>
		public void Initialize(byte[] frame) { }
	}
}
