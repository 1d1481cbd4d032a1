/*
 * Reads the 11-byte standard section at bytes 21 to 31 of a report; it has no header, so length,
 * type and version are fixed and fields start at offset 0.
 */
using ObvaVex.Utils;
using System;

namespace Rendarel.Modbus
{
    public class StandardOptionalSection : OptionalSection
    {
        public override byte Lenght => 11;
        public override byte Type => 0;
        public override byte Version => 1;

        public override OptionalSectionType SectionType => OptionalSectionType.v3_Standard;

        public byte BackCompatibility => this.Payload[0];
        public ushort ProtocolRevision => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, 1);
        public ulong UUIDPribero => BigEndianBytesConverter.Instance.ToUInt64(this.Payload, 3);

        public StandardOptionalSection(byte[] data) : base(data) { }      
    }
}
