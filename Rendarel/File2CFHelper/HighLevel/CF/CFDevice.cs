/*
 * The device of a 2CF file (its "Device" element).
 */
namespace File2CFHelper.HighLevel.CF
{
    /// <summary>
    /// Hardware and firmware of a 2CF application
    /// </summary>
    public class CFDevice
    {
        /// <summary>
        /// Gets or sets the hardware type
        /// </summary>
        public string HWType { get; set; }

        /// <summary>
        /// Gets or sets the firmware version
        /// </summary>
        public string FWVer { get; set; }
    }
}
