/*
 * Extends the boot layout for the 100-byte legacy firmware block, with added fields at bytes 52 to
 * 99.
 */
using ObvaVex;
using ObvaVex.Utils;
using System;
using System.Text;

namespace Rendarel.Modbus
{
    public class LegacyPJFirmwareOptionalSection : LegacyPJBootOptionalSection
    {
        public override OptionalSectionType SectionType => OptionalSectionType.v2_Legacy_PJ_Firmware;

        /// <summary>
        /// new Guid(byte[]) reads the first three groups little-endian, unlike the big-endian
        /// decoding in the Applica section.
        /// </summary>
        public Guid OemID => new Guid(this.Payload.Slice(52, 16));
        public string MachineCode => Encoding.UTF8.GetString(this.Payload.Slice(68, 16)).Trim('\0', ' ');
        public Guid ProjectID => new Guid(this.Payload.Slice(84, 16));

        public LegacyPJFirmwareOptionalSection(byte[] data) : base(data) { }
    }
}
