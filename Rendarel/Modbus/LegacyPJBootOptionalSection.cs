/*
 * Reads the 52-byte legacy PJ boot block that follows the 21 mandatory bytes of a report; unlike
 * the type-tagged sections it carries no header, so fields start at offset 0.
 */
using ObvaVex;
using ObvaVex.Utils;
using System;
using System.Text;

namespace Rendarel.Modbus
{
    public class LegacyPJBootOptionalSection : OptionalSection
    {
        /// <summary>
        /// With no header in the payload, length comes from the array itself and type and version
        /// are fixed; a null payload reports 0.
        /// </summary>
        public override byte Lenght => (byte)(Payload?.Length ?? 0);
        public override byte Type => 0;
        public override byte Version => 1;

        public override OptionalSectionType SectionType => OptionalSectionType.v2_Legacy_PJ_Boot;
     
        public string HwDescription => Encoding.UTF8.GetString(this.Payload, 0, 14).Trim('\0', ' ');
        public ushort DevelopmentToolVersion => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 14);
        public byte[] ProjectRelease => this.Payload.Slice(16, 4);
        public string ProjectName => Encoding.UTF8.GetString(this.Payload.Slice(20, 20)).Trim('\0', ' ');
        public ulong UUIDPribero => BigEndianBytesConverter.Instance.ToUInt64(this.Payload, offset: 40);
        public ushort AppRecipesCRC => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 48);
        public ushort LayoutID => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 50);
        
        public LegacyPJBootOptionalSection(byte[] data) : base(data) { }
    }
}
