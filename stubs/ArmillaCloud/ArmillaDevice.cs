/* Stand-in for the Armilla cloud: a device monitored remotely in a plant, with its models and metrics. */
using System.Collections.Generic;

namespace ArmillaCloud
{
    /// <summary>
    /// A remotely monitored device of the Armilla stand-in
    /// </summary>
    public class ArmillaDevice
    {
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the descriptions by language
        /// </summary>
        public Dictionary<string, string> Descriptions { get; set; } = new Dictionary<string, string>();

        public bool Connected { get; set; } = true;

        public string OemId { get; set; }

        public string MachineCode { get; set; }

        /// <summary>
        /// Gets the application models that run on the device
        /// </summary>
        public List<ArmillaModel> Models { get; } = new List<ArmillaModel>();

        /// <summary>
        /// Gets the metrics of the device (their values are in <see cref="ArmillaCloudStandIn.Metrics"/>)
        /// </summary>
        public List<ArmillaMetric> Metrics { get; } = new List<ArmillaMetric>();
    }
}
