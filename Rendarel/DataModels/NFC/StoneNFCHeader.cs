/*
 * Project block of the NFC header: the GUID and version of the project loaded in the controller
 * and the CRC of its variables layout (geometry), little-endian after the block's HeaderVersion
 * and before its CRC16. The version takes the 4-byte form of ProjectVersionHelper.
 */
using System;
using ObvaVex;
using Rendarel.Utils;

namespace Rendarel.DataModels.NFC
{
    /// <summary>
    /// Project identity written in the NFC header.
    /// </summary>
    public class StoneNFCHeader : BaseNFCHeader
    {
        private const int GUID_SIZE = 16;
        private const int VERSION_SIZE = 4;
        private const int GEOMETRY_SIZE = 4;

        public static int Size => HEADER_VERSION_SIZE + GUID_SIZE + VERSION_SIZE + GEOMETRY_SIZE + CRC_SIZE;

        public Guid ProjectGuid { get; private set; }
        public string ProjectVersion { get; private set; }

        /// <summary>
        /// CRC of the variables layout, to compare with the layout of the workspace.
        /// </summary>
        public uint VariablesGeometry { get; private set; }

        protected override bool LoadInternal(byte[] readedBytes, int offset, out string error)
        {
            error = null;

            ProjectGuid = new Guid(readedBytes.Slice(offset, GUID_SIZE));
            offset += GUID_SIZE;

            ProjectVersion = ProjectVersionHelper.ToString(readedBytes.Slice(offset, VERSION_SIZE));
            offset += VERSION_SIZE;

            VariablesGeometry = BitConverter.ToUInt32(readedBytes, offset);

            return true;
        }
    }
}
