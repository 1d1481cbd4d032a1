using System.Collections.Generic;
using System.Linq;

using ObvaVex.Modbus.Data;

namespace Rendarel.Modbus
{
	public class ModbusReadFileData : IModbusMessageDataCollection
	{
		/// <summary>
		/// Gets the bytes that represent this collection of data.
		/// </summary>
		public byte[] NetworkBytes { get; private set; }

		/// <summary>
		/// Gets the number of bytes represented by this collection of data.
		/// </summary>
		public byte ByteCount => (byte)NetworkBytes.Length;

		/// <summary>
		/// Gets the groups (sub response data).
		/// </summary>
		public List<GroupSubResponse> GroupsSubResponses { get; private set; }

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="bytes">The bytes that will represent this collection of data.</param>
		public ModbusReadFileData(byte[] bytes)
		{
			NetworkBytes = bytes;

			this.ExtractGroupsSubResponses();
		}

		private void ExtractGroupsSubResponses()
		{
			GroupsSubResponses = new List<GroupSubResponse>();
			for (int i = 0; i + 1 < NetworkBytes.Length;)
			{
				 byte RespLen = NetworkBytes[i];
				GroupsSubResponses.Add(new GroupSubResponse(NetworkBytes[i+1], RespLen, NetworkBytes.Skip(i + 2).Take(RespLen-1).ToArray()));
				i += RespLen +1;
			}
		}
	}

	public class GroupSubResponse
	{
		/// <summary>
		/// Gets the reference type (6).
		/// </summary>
		public byte ReferenceType { get; set; }

		/// <summary>
		/// Gets the response length
		/// </summary>
		public byte ResponseLength { get; set; }
		/// <summary>
		/// Gets the Record data (value of the record/parameter).
		/// </summary>
		public byte[] RecordData { get; set; }

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		/// <param name="bytes">The bytes that will represent this collection of data.</param>
		public GroupSubResponse(byte referenceType, byte responseLength, byte[] recordData)
		{
			ReferenceType = referenceType;
			ResponseLength = responseLength;
			RecordData = recordData;
		}
	}
}
