/* Stand-in for the Armilla cloud: what a metric of a device is (its value is held apart). */
using System.Collections.Generic;

namespace ArmillaCloud
{
    /// <summary>
    /// A metric of a device of the Armilla stand-in
    /// </summary>
    public class ArmillaMetric
    {
        public string Id { get; set; }

        public string Unit { get; set; }

        public bool IsAlarm { get; set; }

        public double? Min { get; set; }

        public double? Max { get; set; }

        public int? Decimals { get; set; }

        public bool Writeable { get; set; } = true;

        /// <summary>
        /// Gets or sets the descriptions by language
        /// </summary>
        public Dictionary<string, string> Descriptions { get; set; } = new Dictionary<string, string>();
    }
}
