/*
 * Modbus memory tables: bit kinds below 2, register kinds from 2.
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Modbus memory tables: bit kinds below 2, register kinds from 2.
    /// </summary>
    public enum ModbusKind
    {
        CoilStatus = 0,
        InputStatus = 1,
        InputRegister = 2,
        HoldingRegister = 3
    }
}
