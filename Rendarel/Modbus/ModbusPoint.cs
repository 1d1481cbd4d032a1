/*
 * Describes one addressed span of Modbus data of a given kind and keeps its latest bytes, raising
 * ValueChanged only when an update differs from the stored copy. Lenght counts elements, and
 * BytesCount turns it into bytes.
 */
using System;

using ObvaVex;
using ObvaVex.Modbus.Device;

namespace Rendarel.Modbus
{
	public class ModbusPoint
	{
		public ModbusParameterPriority Priority { get; }
		public ushort Address { get; }
		public byte BitPosition { get; }
		public byte Lenght { get; }

		public int BytesCount
		{
			get
			{
				// Registers take two bytes each and coils or inputs one, so a HoldingRegister
				// point with Lenght 3 gives 6 bytes, a CoilStatus point 3.
				return ((Kind == ModbusKind.HoldingRegister || Kind == ModbusKind.InputRegister) ? Lenght * 2 : Lenght);
			}
		}

		public string Name { get; }

		public ModbusKind Kind { get; }

		public bool ReadOnly { get; }

		public byte[] Value { get; private set; }

		public ModbusPoint(ModbusKind kind, ushort address, byte bitPos, byte lenght,  bool readOnly, string name = null, ModbusParameterPriority priority = ModbusParameterPriority.Default)
		{
			this.Priority = priority;
			this.Name = name;
			this.Kind = kind;

			this.Address = address;
			this.BitPosition = bitPos;
			this.Lenght = lenght;

			this.ReadOnly = readOnly;
		}

		public event EventHandler<ModbusPointChangedArgs> ValueChanged;

		public void UpdateValue(byte[] value, DateTime time)
		{
			// Check the value
			if (value == null)
			{
				return;
			}

			// Check that the read value is different from the old one
			if (this.Value != null && ByteArrayCompare(value, this.Value))
			{
				// Equal contents end here without an event; while Value is still null, the first
				// non-null update always raises it.
				return;
			}

			// The stored copy stays apart from the caller's array, so later comparisons are
			// unaffected if that array changes.
			this.Value = (byte[])value.Clone();

			// Raise the event
			this.ValueChanged?.Invoke(this, new ModbusPointChangedArgs(value, time));
		}

		private bool ByteArrayCompare(byte[] a1, byte[] a2)
		{
			if (a1.Length != a2.Length)
			{
				return false;
			}

			for (int i = 0; i < a1.Length; i++)
			{
				if (a1[i] != a2[i])
				{
					return false;
				}
			}

			return true;
		}
	}
}
