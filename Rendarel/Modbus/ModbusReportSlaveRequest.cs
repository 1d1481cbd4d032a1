using System.Collections.Generic;

using ObvaVex;
using ObvaVex.Utils;
using ObvaVex.Modbus.Message;

namespace Rendarel.Modbus
{
	/// <summary>
	/// ModbusReportSlaveRequest.
	/// </summary>
	public class ModbusReportSlaveRequest : IModbusMessage
	{
		private const byte FUNCTION_CODE = 17;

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
				List<byte> pdu = new List<byte> { this.FunctionCode };

				return pdu.ToArray();
			}
		}

		public ushort TransactionId { get; set; }

		/// <summary>
		/// Gets the slave address for this message.
		/// </summary>
		public byte SlaveAddress { get; set; }

		/// <summary>
		/// Gets or sets the modbus command function code.
		/// </summary>
		public byte FunctionCode { get; set; } = FUNCTION_CODE;

		/// <summary>
		/// Report Slave ID.
		/// </summary>
		/// <param name="slaveAddress">Slave address.</param>
		public ModbusReportSlaveRequest(byte slaveAddress)
		{
			SlaveAddress = slaveAddress;
		}

		/// <summary>
		/// Initialize the ModbusReportSlaveRequest instance fields from the bytes.
		/// </summary>
		/// <param name="frame">Bytes of ModbusReportSlaveRequest command.</param>
		public void Initialize(byte[] frame) { }
	}
}
