/*
 * Exposes one device parameter as a watch backed by a single ModbusPoint built from its layout.
 * Callers see values as ValueUnion while the point holds big-endian register bytes; ToBytesValue
 * and ToValueUnion convert between them, applying the layout's Increment and Factor and a word
 * swap for multi-register values. Setting TextValue parses, validates and queues a write through
 * the ModbusManager, while Write and Read talk to the device straight away. When the manager
 * updates the point, OnModbusPointValueChanged reformats TextValue and raises ValueChanged, and
 * IsMonitored adds the point to or removes it from the manager's monitoring.
 */
using ObvaVex.Components.Entities;
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Rendarel.Modbus
{
    public class ModbusWatch : NotificableEntity, IWatch
    {
        private readonly ModbusManager modbusManager;
        private readonly ParameterInfo parameterInfo;
        private readonly ParameterLayoutInfo parameterLayout;
        /// <summary>
        /// First formatter offered for the parameter's kind, passed to both parsing and formatting;
        /// it is null if the kind has none.
        /// </summary>
        private readonly DataTypeFormatter formatter;

        private bool isMonitored;
        /// <summary>
        /// Value before the latest TextValue assignment, restored when that text fails to parse or
        /// validate.
        /// </summary>
        private string oldTextValue;
        private string textValue;
        private IList<WatchValue> values;

        public event EventHandler<WatchValue> ValueChanged;

        /// <summary>
        /// Layout kinds below 2 count one per element, the others two; a Dimension of 4 with Kind 3
        /// gives 8. Validation uses it as the capacity limit.
        /// </summary>
        public int Capacity => parameterLayout.Dimension * (parameterLayout.Kind < 2 ? 1 : 2);

        private ModbusPoint Point { get; }

        public bool IsMonitored
        {
            get => isMonitored;
            set
            {
                // Only an actual change reaches the ModbusManager, so setting the same value twice
                // adds or removes the point once.
                if (SetProperty(ref isMonitored, value))
                    UpdateMonitoring();
            }
        }

        public DataKind DataKind => parameterInfo.DataKind;

        public string TextValue
        {
            get => textValue;
            set
            {
                // The old text is saved before SetProperty so WriteToTarget can roll back to it.
                oldTextValue = textValue;
                if (SetProperty(ref textValue, value))
                    WriteToTarget(value);
            }
        }

        public IList<WatchValue> Values
        {
            get => values ?? (values = new List<WatchValue>());
        }

        public bool IsDigital { get => DataKind.MatchWith(DataKind.BOOL); }

        public ModbusWatch(ModbusManager modbusManager, ParameterInfo parameterInfo, ParameterLayoutInfo parameterLayout, ModbusParameterPriority priority)
        {
            this.modbusManager = modbusManager;
            this.parameterInfo = parameterInfo;
            this.parameterLayout = parameterLayout;
            // Offset is narrowed to ushort and Bit and Dimension to byte; the point carries the
            // parameter's read-only flag and the given priority.
            Point = new ModbusPoint((ModbusKind)parameterLayout.Kind, (ushort)parameterLayout.Offset, (byte)parameterLayout.Bit, (byte)parameterLayout.Dimension, parameterInfo.ReadOnly, parameterLayout.Name, priority);
            Point.ValueChanged += OnModbusPointValueChanged;
            this.formatter = DataTypeFormatter.GetFormatters(this.parameterInfo.DataKind).FirstOrDefault();
        }

        /// <summary>
        /// Reads the point synchronously through ReadContiguousPoints and decodes whatever value it
        /// then holds; false means the point has no value, with value left at its default.
        /// </summary>
        public bool Read(out ValueUnion? value)
        {
            value = default(ValueUnion);
            modbusManager.ReadContiguousPoints(Point.Kind, new List<ModbusPoint> { Point });
            if (Point?.Value == null)
                return false;
            value = ToValueUnion(Point.Value);
            return true;
        }

        /// <summary>
        /// Unlike TextValue, this writes at once with WriteContiguousPoints instead of queueing,
        /// and returns false without touching the device when validation fails.
        /// </summary>
        public bool Write(ValueUnion value)
        {
            string errorMessage = null;
            if (ValidateValue(value, ref errorMessage))
            {
                //updating value and time (in case no new message is received)
                Point.UpdateValue(ToBytesValue(value), DateTime.Now);
                modbusManager.WriteContiguousPoints(Point.Kind, new List<ModbusPoint> { Point });
                return true;
            }
            else
                return false;
        }

        private void UpdateMonitoring()
        {
            if (IsMonitored)
                modbusManager.AddPoint(Point);
            else
                modbusManager.RemovePoint(Point);
        }

        private void WriteToTarget(string textValue)
        {
            // Blank text is not written, yet it stays in TextValue.
            if (string.IsNullOrWhiteSpace(textValue))
                return;
            var error = SetWriteValue(textValue);
            if (string.IsNullOrEmpty(error))
            {
                // The point already holds the encoded value from SetWriteValue, so queueing the
                // point is enough.
                modbusManager.QueueWritePoint(Point);
            }
            else
            {
                // The backing field is restored directly so no second write is attempted, and
                // PropertyChanged is raised so bindings show the old text again.
                this.textValue = oldTextValue;
                OnPropertyChanged(nameof(TextValue));
            }
        }

        private string SetWriteValue(string textValue)
        {
            // Returns null on success; parse errors come first, then range and capacity errors
            // from ValidateValue.
            string error = DataTypeConverter.TryParseValue(textValue, DataKind, formatter, out ValueUnion value);
            if (string.IsNullOrEmpty(error) && ValidateValue(value, ref error))
            {
                //updating value and time (in case no new message is received)
                Point.UpdateValue(ToBytesValue(value), DateTime.Now);
                return null;
            }
            return error;
        }

        private bool ValidateValue(ValueUnion value, ref string error)
        {
            // Checks against the parameter's Min, Max and Capacity; a null or empty message means
            // valid.
            error = DataTypeConverter.ValidateValue(value, DataKind, parameterInfo.Min, parameterInfo.Max, Capacity);
            return string.IsNullOrEmpty(error);
        }

        /// <summary>
        /// Encodes a value as the point's big-endian bytes, removing the layout's Increment first
        /// so that the addition in ToValueUnion restores it.
        /// </summary>
        private byte[] ToBytesValue(ValueUnion value)
        {
            byte[] returnValue = null;
            switch (DataKind)
            {
                // A 0/1 short is cut to the point's size: for true, BytesCount 1 gives [01] and
                // BytesCount 2 gives [00 01].
                case DataKind.BOOL: returnValue = BigEndianBytesConverter.Instance.GetBytes(value.BOOL ? (short)1 : (short)0).Skip(2 - Point.BytesCount).Take(Point.BytesCount).ToArray(); break;
                case DataKind.SINT:
                case DataKind.USINT:
                case DataKind.BYTE:
                // Truncated to one byte, then sent as a full 16-bit register: 5 with Increment 2
                // gives [00 03].
                case DataKind.CHAR: returnValue = BigEndianBytesConverter.Instance.GetBytes((short)(byte)(value.USINT - parameterLayout.Increment)); break;
                case DataKind.INT:
                case DataKind.UINT:
                case DataKind.WORD:
                case DataKind.WCHAR: returnValue = BigEndianBytesConverter.Instance.GetBytes((short)(value.INT - parameterLayout.Increment)); break;
                case DataKind.DINT:
                case DataKind.UDINT:
                case DataKind.DWORD:
                case DataKind.TIME: returnValue = BigEndianBytesConverter.Instance.GetBytes(value.DINT - parameterLayout.Increment); break;
                case DataKind.LINT:
                case DataKind.ULINT:
                case DataKind.LWORD:
                case DataKind.LTIME: returnValue = BigEndianBytesConverter.Instance.GetBytes(value.LINT - parameterLayout.Increment); break;
                case DataKind.REAL:
                case DataKind.LREAL:
                    // A Factor other than 1 stores a rounded, scaled integer: 25.5 with Increment
                    // 0 and Factor 0.1 gives 255, [00 FF] on a 2-byte point. With Factor 1 the
                    // IEEE float or double itself is stored. Unsupported sizes give all-zero
                    // bytes.
                    double newValue = (value.REAL - parameterLayout.Increment) / parameterLayout.Factor;
                    if (parameterLayout.Factor != 1)
                    {
                        switch (Point.BytesCount)
                        {
                            case 2: returnValue = BigEndianBytesConverter.Instance.GetBytes((short)Math.Round(newValue)); break;
                            case 4: returnValue = BigEndianBytesConverter.Instance.GetBytes((int)Math.Round(newValue)); break;
                            case 8: returnValue = BigEndianBytesConverter.Instance.GetBytes((long)Math.Round(newValue)); break;
                            default: returnValue = new byte[Point.BytesCount]; break;
                        }
                    }
                    else
                    {
                        switch (Point.BytesCount)
                        {
                            case 4: returnValue = BigEndianBytesConverter.Instance.GetBytes((float)newValue); break;
                            case 8: returnValue = BigEndianBytesConverter.Instance.GetBytes(newValue); break;
                            default: returnValue = new byte[Point.BytesCount]; break;
                        }
                    }
                    break;
                case DataKind.DATE:
                case DataKind.TOD:
                // Dates travel as whole seconds since DateAndTime.MinValue, 32-bit for these kinds
                // and 64-bit for the next three.
                case DataKind.TIMESTAMP: returnValue = BigEndianBytesConverter.Instance.GetBytes((Int32)(value.DATE - DateAndTime.MinValue).TotalSeconds); break;
                case DataKind.DT:
                case DataKind.LTOD:
                case DataKind.LDT: returnValue = BigEndianBytesConverter.Instance.GetBytes((Int64)(value.DATE - DateAndTime.MinValue).TotalSeconds); break;
                case DataKind.STRING:
                case DataKind.WSTRING:
                    // The buffer matches the point size, so shorter text is zero-padded; text
                    // whose UTF-8 bytes exceed BytesCount makes Array.Copy throw.
                    returnValue = new byte[Point.BytesCount];
                    //The string used is UTF8 so that accents may be considered
                    var valueBytes = Encoding.UTF8.GetBytes(value.STRING);
                    Array.Copy(valueBytes, returnValue, valueBytes.Length);
                    //Swapping every two bytes
                    for (int i = 0; i < returnValue.Length; i += 2)
                    {
                        var swap = returnValue[i];
                        returnValue[i] = returnValue[i + 1];
                        returnValue[i + 1] = swap;
                    }
                    break;
                default: returnValue = new byte[0]; break;
            }
            // The bytes size is even and bigger than 2 => Swap words
            if (returnValue.Length % 2 == 0 &&  returnValue.Length > 2 && !DataKind.MatchWith(DataKind.STRING | DataKind.WSTRING))
            {
                // Reverses the order of 16-bit words while keeping each word's bytes, so [00 01 00
                // 02] becomes [00 02 00 01] and the low word goes first. Strings are left out
                // because they were already byte-swapped above.
                List<byte> bytesReplaced = new List<byte>();

                for (int i = returnValue.Length; i > 0; i -= 2)
                {
                    bytesReplaced.Add(returnValue[i - 2]);
                    bytesReplaced.Add(returnValue[i - 1]);
                }
                returnValue = bytesReplaced.ToArray();
            }
            return returnValue;
        }

        /// <summary>
        /// Decodes point bytes back into a ValueUnion. The word swap runs first; reversing word
        /// order twice restores it, so this undoes the swap in ToBytesValue.
        /// </summary>
        private ValueUnion ToValueUnion(byte[] value)
        {
            // The bytes size is even and bigger than 2 => Swap words
            if (value.Length % 2 == 0 && value.Length > 2 && !DataKind.MatchWith(DataKind.STRING | DataKind.WSTRING))
            {
                List<byte> bytesReplaced = new List<byte>();

                for (int i = value.Length; i > 0; i -= 2)
                {
                    bytesReplaced.Add(value[i - 2]);
                    bytesReplaced.Add(value[i - 1]);
                }
                value = bytesReplaced.ToArray();
            }

            switch (DataKind)
            {
                // True if the first byte is set, or, for a two-byte value, the second.
                case DataKind.BOOL: return new ValueUnion((value[0] > 0) || ((value.Length == 2) && value[1] > 0));
                case DataKind.SINT:
                case DataKind.USINT:
                case DataKind.BYTE:
                // Uses the low byte of the register, so at least two bytes are needed; [00 03]
                // with Increment 2 gives 5.
                case DataKind.CHAR: return new ValueUnion((long)(value[1] + parameterLayout.Increment));
                case DataKind.INT:
                case DataKind.UINT:
                case DataKind.WORD:
                case DataKind.WCHAR: return new ValueUnion((long)(BigEndianBytesConverter.Instance.ToInt16(value, 0) + parameterLayout.Increment));
                case DataKind.DINT:
                case DataKind.UDINT:
                case DataKind.DWORD:
                case DataKind.TIME: return new ValueUnion((long)(BigEndianBytesConverter.Instance.ToInt32(value, 0) + parameterLayout.Increment));
                case DataKind.LINT:
                case DataKind.ULINT:
                case DataKind.LWORD:
                case DataKind.LTIME: return new ValueUnion((long)BigEndianBytesConverter.Instance.ToInt64(value, 0) + parameterLayout.Increment);
                case DataKind.REAL:
                case DataKind.LREAL:
                    // Scaled integers are multiplied by Factor and offset by Increment, so [00 FF]
                    // with Factor 0.1 gives 25.5. Unsupported sizes return the default value.
                    if (parameterLayout.Factor != 1)
                    {
                        switch (Point.BytesCount)
                        {
                            case 2: return new ValueUnion((float)(BigEndianBytesConverter.Instance.ToInt16(value, 0) * parameterLayout.Factor + parameterLayout.Increment));
                            case 4: return new ValueUnion((float)(BigEndianBytesConverter.Instance.ToInt32(value, 0) * parameterLayout.Factor + parameterLayout.Increment));
                            case 8: return new ValueUnion((double)(BigEndianBytesConverter.Instance.ToInt64(value, 0) * parameterLayout.Factor + parameterLayout.Increment));
                            default: return default(ValueUnion);
                        }
                    }
                    else
                    {
                        switch (Point.BytesCount)
                        {
                            case 4: return new ValueUnion(BigEndianBytesConverter.Instance.ToSingle(value, 0) * parameterLayout.Factor + parameterLayout.Increment);
                            case 8: return new ValueUnion(BigEndianBytesConverter.Instance.ToDouble(value, 0) * parameterLayout.Factor + parameterLayout.Increment);
                            default: return default(ValueUnion);
                        }
                    }

                case DataKind.DATE:
                case DataKind.TOD:
                case DataKind.TIMESTAMP:
                    // Seconds are added to DateAndTime.MinValue, mirroring ToBytesValue.
                    double seconds = BigEndianBytesConverter.Instance.ToInt32(value, 0);
                    return new ValueUnion(DateAndTime.MinValue.AddSeconds(seconds));
                case DataKind.DT:
                case DataKind.LTOD:
                case DataKind.LDT:
                    double seconds64 = BigEndianBytesConverter.Instance.ToInt64(value, 0);
                    return new ValueUnion(DateAndTime.MinValue.AddSeconds(seconds64));
                case DataKind.STRING:
                case DataKind.WSTRING:
                    // Swap mem
                    for (int i = 0; i < value.Length; i += 2)
                    {
                        var swap = value[i];
                        value[i] = value[i + 1];
                        value[i + 1] = swap;
                    }
                    // FirstOrDefault yields 0 whether or not a zero byte exists, so this finds the
                    // first zero byte or -1; the text ends there, or at the buffer's end when
                    // there is no zero.
                    var terminatorIndex = Array.IndexOf<byte>(value, value.FirstOrDefault(b => b == 0));
                    //The string used is UTF8 so that accents may be considered
                    return new ValueUnion(Encoding.UTF8.GetString(value, 0, Math.Min(value.Length, terminatorIndex < 0 ? Int32.MaxValue : terminatorIndex)));
                default: return default;
            }

        }

        /// <summary>
        /// Runs when the manager delivers new bytes for the point. The backing field is set
        /// directly so the new text is not written back to the device, then PropertyChanged is
        /// raised by hand and ValueChanged carries the event's timestamp.
        /// </summary>
        private void OnModbusPointValueChanged(object sender, ModbusPointChangedArgs e)
        {
            var value = ToValueUnion(e.Value);
            textValue = DataTypeConverter.FormatValue(value, DataKind, formatter);
            OnPropertyChanged(nameof(TextValue));
            ValueChanged?.Invoke(this, new WatchValue(e.Time, value, null));
        }
    }
}
