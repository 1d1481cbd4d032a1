/*
 * Polling families of the monitored points: each value is the polling period in seconds (0: every cycle).
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Polling families of the monitored points: each value is the polling period in seconds (0: every cycle).
    /// </summary>
    public enum ModbusParameterPriority
    {
        Default = 0,
        Normal = 1
    }
}
