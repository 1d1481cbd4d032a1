/* Stand-in for the Armilla cloud: a plant, which devices are placed in and monitored from. */
using System.Collections.Generic;

namespace ArmillaCloud
{
    /// <summary>
    /// A plant of the Armilla stand-in
    /// </summary>
    public class ArmillaPlant
    {
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the descriptions by language
        /// </summary>
        public Dictionary<string, string> Descriptions { get; set; } = new Dictionary<string, string>();

        public string TimeZone { get; set; }

        public double? Latitude { get; set; }

        public double? Longitude { get; set; }

        /// <summary>
        /// Gets the devices monitored remotely in the plant
        /// </summary>
        public List<ArmillaDevice> Devices { get; } = new List<ArmillaDevice>();
    }
}
