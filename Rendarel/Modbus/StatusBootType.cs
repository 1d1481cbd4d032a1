/*
 * Boot status byte of the bootloader mode management (op 10).
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Boot status byte of the bootloader mode management (op 10).
    /// </summary>
    public enum StatusBootType : byte
    {
        ExitFromBootloader = 0,
        EnterInBootloader = 1
    }
}
