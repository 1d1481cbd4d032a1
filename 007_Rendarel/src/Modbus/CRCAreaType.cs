/*
 * CRC that the bootloader computes over an area (op 5).
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// CRC that the bootloader computes over an area (op 5).
    /// </summary>
    public enum CRCAreaType
    {
        /// <summary>
        /// CRC-16 with the Modbus polynomial, over the area image
        /// </summary>
        CRC16 = 0
    }
}
