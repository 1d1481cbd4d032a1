/*
 * Kinds of the optional sections of the report-slave-ID record.
 */
namespace Rendarel.Modbus
{
    /// <summary>
    /// Kinds of the optional sections of the report-slave-ID record.
    /// </summary>
    public enum OptionalSectionType
    {
        v2_Legacy_PJ_Boot,
        v2_Legacy_PJ_Firmware,
        v3_Standard,
        v3_Applica,
        v3_ACU_BCU,
        v3_cpCO,
        v3_pCO
    }
}
