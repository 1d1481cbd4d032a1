/*
 * Reads the Applica optional section, a type 1 record whose payload keeps the three-byte header,
 * so fields start at offset 3 and run through byte 93, 94 bytes in all. Three 16-byte identifiers
 * are decoded as big-endian Guids, text fields are trimmed of NUL and space padding, and the rest
 * are raw bytes or big-endian integers.
 */
using ObvaVex;
using ObvaVex.Utils;
using System;
using System.Text;

namespace Rendarel.Modbus
{
    public class ApplicaOptionalSection : OptionalSection
    {
        public override OptionalSectionType SectionType => OptionalSectionType.v3_Applica;

        public Guid ProjectID
        {
            get
            {
                // The first three Guid groups arrive big-endian and are read that way before
                // reaching the Guid constructor, while the last eight bytes pass through in wire
                // order, so the Guid's text form matches the bytes read left to right.
                var bytes = this.Payload.Slice(3, 16);

                return new Guid(BigEndianBytesConverter.Instance.ToInt32(bytes, offset: 0),
                                 BigEndianBytesConverter.Instance.ToInt16(bytes, offset: 4),
                                 BigEndianBytesConverter.Instance.ToInt16(bytes, offset: 6),
                                 bytes.Slice(8, 8));
            }
        }

        public string ProjectRelease => Utils.ProjectVersionHelper.ToString(this.Payload.Slice(19, 4));

        public Guid OemID
        {
            get
            {
                var bytes = this.Payload.Slice(23, 16);

                return new Guid(BigEndianBytesConverter.Instance.ToInt32(bytes, offset: 0),
                                 BigEndianBytesConverter.Instance.ToInt16(bytes, offset: 4),
                                 BigEndianBytesConverter.Instance.ToInt16(bytes, offset: 6),
                                 bytes.Slice(8, 8));
            }
        }

        public string MachineCode => Encoding.UTF8.GetString(this.Payload.Slice(39, 16)).Trim('\0', ' ');

        public Guid OvOemID
        {
            get
            {
                var bytes = this.Payload.Slice(55, 16);

                return new Guid(BigEndianBytesConverter.Instance.ToInt32(bytes, offset: 0),
                                 BigEndianBytesConverter.Instance.ToInt16(bytes, offset: 4),
                                 BigEndianBytesConverter.Instance.ToInt16(bytes, offset: 6),
                                 bytes.Slice(8, 8));
            }
        }

        public string OvMachineCode => Encoding.UTF8.GetString(this.Payload.Slice(71, 16)).Trim('\0', ' ');
        public ushort LayoutID => BigEndianBytesConverter.Instance.ToUInt16(this.Payload, offset: 87);
        /// <summary>
        /// The four CRC bytes are returned as stored, with no byte-order conversion.
        /// </summary>
        public byte[] LayoutCRC => this.Payload.Slice(89, 4);
        
        public byte UnityOfMeasurement => this.Payload[93];
             
        public ApplicaOptionalSection(byte[] data) : base(data) { }
    }
}
