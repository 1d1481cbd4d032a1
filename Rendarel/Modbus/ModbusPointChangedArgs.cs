/*
 * Carries a point's new bytes and the read time, copying the bytes so each handler receives its
 * own array.
 */
using System;

namespace Rendarel.Modbus
{
	public class ModbusPointChangedArgs : EventArgs
	{
		public byte[] Value { get; private set; }

		public DateTime Time { get; private set; }

		public ModbusPointChangedArgs(byte[] value, DateTime time)
		{
			Value = (byte[])value.Clone();

			Time = time;
		}
	}
}
