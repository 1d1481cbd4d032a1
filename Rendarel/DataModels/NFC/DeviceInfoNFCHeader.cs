/*
 * Device block of the NFC header: the controller's serial number and its firmware and bootloader
 * versions, little-endian after the block's HeaderVersion and before its CRC16.
 */
using System;

namespace Rendarel.DataModels.NFC
{
    /// <summary>
    /// Device information written by the controller in the NFC header.
    /// </summary>
    public class DeviceInfoNFCHeader : BaseNFCHeader
    {
        private const int SERIAL_NUMBER_SIZE = 8;
        private const int VERSION_SIZE = 4;

        public static int Size => HEADER_VERSION_SIZE + SERIAL_NUMBER_SIZE + VERSION_SIZE + VERSION_SIZE + CRC_SIZE;

        /// <summary>
        /// Serial number of the controller.
        /// </summary>
        public ulong SerialNumber { get; private set; }

        /// <summary>
        /// Packed firmware version.
        /// </summary>
        public uint FirmwareVersion { get; private set; }

        /// <summary>
        /// Packed bootloader version.
        /// </summary>
        public uint BootloaderVersion { get; private set; }

        protected override bool LoadInternal(byte[] readedBytes, int offset, out string error)
        {
            error = null;

            SerialNumber = BitConverter.ToUInt64(readedBytes, offset);
            offset += SERIAL_NUMBER_SIZE;

            FirmwareVersion = BitConverter.ToUInt32(readedBytes, offset);
            offset += VERSION_SIZE;

            BootloaderVersion = BitConverter.ToUInt32(readedBytes, offset);

            return true;
        }
    }
}
