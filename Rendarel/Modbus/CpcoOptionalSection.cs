/*
 * Reads the cpCO optional section, a type 3 record whose payload keeps the three-byte header;
 * fields start at offset 3 and end at byte 52, so they need a payload of at least 53 bytes.
 */
using ObvaVex;
using ObvaVex.Utils;
using System;
using System.Text;

namespace Rendarel.Modbus
{
    public class CpcoOptionalSection : OptionalSection
    {
        public override OptionalSectionType SectionType => OptionalSectionType.v3_cpCO;

        public ushort ToolVersion => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 3);
        public string ProjectName => Encoding.UTF8.GetString(this.Payload.Slice(5, 20)).Trim('\0', ' ');
        public string ConfigurationName => Encoding.UTF8.GetString(this.Payload.Slice(25, 20)).Trim('\0', ' ');
        public string ActivePlugins => Encoding.UTF8.GetString(this.Payload.Slice(45, 8)).Trim('\0', ' ');

        public CpcoOptionalSection(byte[] data) : base(data) { }
    }
}
