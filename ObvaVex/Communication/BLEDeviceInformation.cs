/*
 * What the Device Information Service of a Bluetooth LE device tells about it.
 */
namespace ObvaVex.Communication
{
    /// <summary>
    /// The Device Information Service of a Bluetooth LE device
    /// </summary>
    public class BLEDeviceInformation
    {
        public string ManufacturerNameString { get; set; }

        public string ModelNumberString { get; set; }

        public string SerialNumberString { get; set; }

        public string HardwareRevisionString { get; set; }

        public string FirmwareRevisionString { get; set; }
    }
}
