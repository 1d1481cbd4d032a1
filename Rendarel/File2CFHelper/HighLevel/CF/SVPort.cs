/*
 * A supervisor port of a 2CF file (its "SVPort" element): the variables one memory layout
 * publishes, and the layout's CRC.
 */
using System.Collections.Generic;

namespace File2CFHelper.HighLevel.CF
{
    /// <summary>
    /// Variables of a supervisor port
    /// </summary>
    public class SVPort
    {
        /// <summary>
        /// Gets or sets the CRC of the layout (hex text)
        /// </summary>
        public string Crc { get; set; }

        /// <summary>
        /// Gets or sets the variables, by name
        /// </summary>
        public Dictionary<string, SVVariable> Variables { get; set; } = new Dictionary<string, SVVariable>();
    }
}
