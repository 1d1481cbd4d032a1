/*
 * Reads the ACU/BCU optional section, a type 2 record whose payload keeps the three-byte length,
 * type and version header, so fields begin at offset 3 and run to byte 40.
 */
using ObvaVex;
using ObvaVex.Utils;
using System;
using System.Text;

namespace Rendarel.Modbus
{
    public class AcuBcuOptionalSection : OptionalSection
    {
        public override OptionalSectionType SectionType => OptionalSectionType.v3_ACU_BCU;

        /// <summary>
        /// Fixed-width text fields are padded with NULs or spaces, and trimming both leaves the
        /// bare string.
        /// </summary>
        public string HwDescription => Encoding.UTF8.GetString(this.Payload.Slice(3, 14)).Trim('\0', ' ');
        public ushort ToolVersion => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 17);
        public string ProjectName => Encoding.UTF8.GetString(this.Payload.Slice(19, 20)).Trim('\0', ' ');
        public ushort AppRecipesCRC => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 39);

        public AcuBcuOptionalSection(byte[] data) : base(data) { }
    }
}
