/*
 * Identity of the connected device: its serial number and the versions of its bootloader and
 * firmware, as the workspace reads them from the device (Report Slave ID, NFC header).
 */
namespace ObvaVex.Commissioning.DataModels
{
    public class DeviceInfoData
    {
        /// <summary>
        /// Gets or sets the serial number (the device UUID, 16 hexadecimal digits)
        /// </summary>
        public string SerialNumber { get; set; }

        public string FirmwareVersion { get; set; }

        public string BootloaderVersion { get; set; }
    }
}
