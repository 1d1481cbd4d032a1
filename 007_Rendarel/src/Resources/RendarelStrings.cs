/*
 * The app's texts that the Modbus, Legacy and Pgdx code shows (English), in the shape of the
 * class that a resx file would generate. Written for the Modbus area only: the other keys come
 * with their areas.
 */
namespace Rendarel.Resources
{
    /// <summary>
    /// Texts of the app
    /// </summary>
    public static class RendarelStrings
    {
        public static string CommunicationError => "Communication error";
        public static string ErrorCRC => "The CRC check of the firmware failed";
        public static string ErrorPleaseRebootAndCheck => "Error: please reboot the device and check it";
        public static string FileNotFound => "File not found";
        public static string FirmwareUpdateCannotBootmode => "The device cannot enter boot mode";
        public static string FirmwareUpdateHeader => "The update archive has no header";
        public static string FirmwareUpdateParseHeader => "The header of the update archive cannot be read";
        public static string FirmwareUpdateWrongMachine => "The firmware is not meant for this device";
        public static string ModbusWrongFrame => "Wrong Modbus frame";
        public static string UnableToRetrieveFileFromDevice => "Unable to retrieve the file from the device";
    }
}
