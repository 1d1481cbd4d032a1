/*
 * Data bits of the bootloader protocol configuration.
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Data bits of the bootloader protocol configuration.
    /// </summary>
    public enum ProtocolNewDataLength
    {
        VALUE8 = 8,
        VALUE9 = 9
    }
}
