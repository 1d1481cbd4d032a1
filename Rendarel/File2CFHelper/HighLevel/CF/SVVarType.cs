/*
 * Supervisor type of a 2CF variable ("Type" attribute).
 */
namespace File2CFHelper.HighLevel.CF
{
    /// <summary>
    /// How a variable is carried on the supervisor port
    /// </summary>
    public enum SVVarType
    {
        /// <summary>One bit (a coil)</summary>
        BIT,
        /// <summary>A password bit (a coil)</summary>
        PASSWORD,
        /// <summary>An integer scaled by 10 (a register)</summary>
        DINT32,
        /// <summary>An integer (a register), signed or not</summary>
        UINT
    }
}
