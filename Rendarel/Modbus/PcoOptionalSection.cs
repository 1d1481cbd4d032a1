/*
 * Reads the pCO optional section, a type 4 record whose payload keeps the three-byte header;
 * fields run from offset 3 to byte 30, mixing a trimmed 20-byte name, big-endian versions and
 * single-byte codes.
 */
using ObvaVex;
using ObvaVex.Utils;
using System;
using System.Text;

namespace Rendarel.Modbus
{
    public class PcoOptionalSection : OptionalSection
    {
        public override OptionalSectionType SectionType => OptionalSectionType.v3_pCO;

        public ushort ToolVersion => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 3);
        public string ProjectName => Encoding.UTF8.GetString(this.Payload.Slice(5, 20)).Trim('\0', ' ');
        public ushort BiosVersion => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 25);
        public byte PcoType => this.Payload[27];
        public byte PcoCore => this.Payload[28];
        public byte ProtocolKind => this.Payload[29];
        public byte SupervisorExtension => this.Payload[30];

        public PcoOptionalSection(byte[] data) : base(data) { }
    }
}
