/*
 * Stop bits of the bootloader protocol configuration.
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Stop bits of the bootloader protocol configuration.
    /// </summary>
    public enum ProtocolStopbit
    {
        VALUE1 = 1,
        VALUE2 = 2
    }
}
