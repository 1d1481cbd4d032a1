/*
 * Area whose CRC the bootloader computes (op 5).
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Area whose CRC the bootloader computes (op 5): the code of the area, as SelectTheArea
    /// selected it (AREAVAL, sent in one byte); the answer is the CRC-16 over the area's image.
    /// </summary>
    public enum CRCAreaType
    {
    }
}
