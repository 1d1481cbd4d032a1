/*
 * Parity of the bootloader protocol configuration.
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Parity of the bootloader protocol configuration.
    /// </summary>
    public enum ProtocolNewParity
    {
        None = 0,
        ODDParity = 1,
        EVENParity = 2
    }
}
