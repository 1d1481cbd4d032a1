/*
 * Parses the data of a Modbus report slave ID reply: 21 fixed bytes read at fixed big-endian
 * offsets, then optional sections chosen by total length. Lengths 73 and 121 mean a legacy PJ
 * block; otherwise an 11-byte standard section is followed by length-prefixed sections dispatched
 * by type.
 */
using ObvaVex;
using ObvaVex.Modbus.Data;
using ObvaVex.Utils;
using System.Collections.Generic;

namespace Rendarel.Modbus
{
    public class ModbusReportSlaveData : IModbusMessageDataCollection
    {
        public const int MIN_LENGTH = 21;  // The first part is mandatory 

        public byte[] NetworkBytes { get; }
        public byte ByteCount => (byte)NetworkBytes.Length;
        public byte SlaveID => this.NetworkBytes[0];
        public byte RunIndicator => this.NetworkBytes[1];
        public ushort MachineType => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 2);
        public ushort FWRelease => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 4);
        public ushort HWCode => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 6);
        public ushort ProtocolCap => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 8);
        public byte RegMaxRead => this.NetworkBytes[10];
        public ushort CoilMaxRead => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 11);
        public ushort OptionCode => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 13);
        public byte ExportCode => this.NetworkBytes[15];
        public byte ApplicationRelease => this.NetworkBytes[16];
        public ushort ApplicationCode => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 17);
        public ushort CustomerCode => BigEndianBytesConverter.Instance.ToUInt16(this.NetworkBytes, 19);

        public List<OptionalSection> OptionalSections { get; }

        public ModbusReportSlaveData(byte[] bytes)
        {
            this.NetworkBytes = bytes;
            this.OptionalSections = new List<OptionalSection>();

            // A reply of 21 bytes or fewer carries no optional data, leaving the list empty.
            if (this.ByteCount <= MIN_LENGTH)
                return;

            if (this.ByteCount == 21 + 52)   // Legacy PJ
            {
                this.OptionalSections.Add(new LegacyPJBootOptionalSection(NetworkBytes.Slice(MIN_LENGTH, 52)));
                return;
            }

            if (this.ByteCount == 21 + 100)   // Legacy PJ
            {
                this.OptionalSections.Add(new LegacyPJFirmwareOptionalSection(NetworkBytes.Slice(MIN_LENGTH, 100)));
                return;
            }

            // From here a reply needs the 11-byte standard section at bytes 21 to 31; for example,
            // a 30-byte reply gets no sections.
            if (this.ByteCount < 21 + 11)
                return;

            this.OptionalSections.Add(new StandardOptionalSection(NetworkBytes.Slice(MIN_LENGTH, 11)));

            int cursor = 21 + 11;

            // The loop continues only while at least four bytes remain, enough for a three-byte
            // header plus data.
            while (cursor < NetworkBytes.Length - 3)
            {
                var len = NetworkBytes[cursor];
                var type = NetworkBytes[cursor + 1];
                var version = NetworkBytes[cursor + 2];

                // A section claiming to run past the end discards every section parsed so far, the
                // standard one included.
                if ((cursor + len) > this.ByteCount)
                {
                    this.OptionalSections.Clear();
                    return;
                }

                // A zero length would never advance the cursor, so parsing stops here and keeps
                // the sections found so far.
                if (len == 0)
                    return;

                // Example: in a 126-byte reply, byte 32 holding 94 and byte 33 holding 1 yield an
                // Applica section over bytes 32 to 125, after which the cursor reaches 126 and the
                // loop ends. Unknown types are skipped by their length.
                switch (type)
                {
                    case 1: this.OptionalSections.Add(new ApplicaOptionalSection(NetworkBytes.Slice(cursor, len))); break;
                    case 2: this.OptionalSections.Add(new AcuBcuOptionalSection(NetworkBytes.Slice(cursor, len))); break;
                    case 3: this.OptionalSections.Add(new CpcoOptionalSection(NetworkBytes.Slice(cursor, len))); break;
                    case 4: this.OptionalSections.Add(new PcoOptionalSection(NetworkBytes.Slice(cursor, len))); break;
                    default: if (len == 0) return; break;
                }

                cursor += len;
            }
        }
    }
}
