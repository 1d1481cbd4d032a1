/*
 * OEM block of the NFC header: the OEM and overriding OEM identities, the machine codes, three
 * free OEM fields and the production date (device seconds). GUIDs take 16 bytes, texts 16 bytes of
 * ASCII padded with zeros; little-endian after the block's HeaderVersion and before its CRC16.
 */
using System;
using System.Text;
using ObvaVex;

namespace Rendarel.DataModels.NFC
{
    /// <summary>
    /// OEM information written in the NFC header.
    /// </summary>
    public class OEMInfoNFCHeader : BaseNFCHeader
    {
        private const int GUID_SIZE = 16;
        private const int TEXT_SIZE = 16;
        private const int DATE_SIZE = 4;

        public static int Size => HEADER_VERSION_SIZE + 2 * GUID_SIZE + 5 * TEXT_SIZE + DATE_SIZE + CRC_SIZE;

        public Guid OEMId { get; private set; }
        public string MachineCode { get; private set; }

        /// <summary>
        /// Overriding OEM identity (empty when the OEM identity applies).
        /// </summary>
        public Guid OvOEMId { get; private set; }
        public string OvMachineCode { get; private set; }

        public string OEMField1 { get; private set; }
        public string OEMField2 { get; private set; }
        public string OEMField3 { get; private set; }

        /// <summary>
        /// Production date in device seconds.
        /// </summary>
        public uint OEMProductionDate { get; private set; }

        protected override bool LoadInternal(byte[] readedBytes, int offset, out string error)
        {
            error = null;

            OEMId = new Guid(readedBytes.Slice(offset, GUID_SIZE));
            offset += GUID_SIZE;
            MachineCode = ReadText(readedBytes, ref offset);
            OvOEMId = new Guid(readedBytes.Slice(offset, GUID_SIZE));
            offset += GUID_SIZE;
            OvMachineCode = ReadText(readedBytes, ref offset);
            OEMField1 = ReadText(readedBytes, ref offset);
            OEMField2 = ReadText(readedBytes, ref offset);
            OEMField3 = ReadText(readedBytes, ref offset);
            OEMProductionDate = BitConverter.ToUInt32(readedBytes, offset);

            return true;
        }

        private static string ReadText(byte[] readedBytes, ref int offset)
        {
            var text = Encoding.ASCII.GetString(readedBytes, offset, TEXT_SIZE).TrimEnd('\0');
            offset += TEXT_SIZE;
            return text;
        }
    }
}
