/* Stand-in for the Armilla cloud: an application model of a device (its project and version). */
using System.Collections.Generic;

namespace ArmillaCloud
{
    /// <summary>
    /// An application model of a device of the Armilla stand-in
    /// </summary>
    public class ArmillaModel
    {
        /// <summary>
        /// Gets or sets the project's GUID
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the project's version
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Gets or sets whether it is the device's main application
        /// </summary>
        public bool IsMain { get; set; }

        public Dictionary<string, string> Descriptions { get; set; } = new Dictionary<string, string>();
    }
}
