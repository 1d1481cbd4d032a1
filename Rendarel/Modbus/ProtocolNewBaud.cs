/*
 * Baud rate index of the bootloader protocol configuration: the wire code is 2 << value.
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Baud rate index of the bootloader protocol configuration: the wire code is 2 << value.
    /// </summary>
    public enum ProtocolNewBaud
    {
    }
}
