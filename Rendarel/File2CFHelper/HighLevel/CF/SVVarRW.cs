/*
 * Access of a 2CF variable ("RW" attribute).
 */
namespace File2CFHelper.HighLevel.CF
{
    /// <summary>
    /// Access of a variable from the supervisor
    /// </summary>
    public enum SVVarRW
    {
        /// <summary>Read only</summary>
        R,
        /// <summary>Read and write</summary>
        RW
    }
}
