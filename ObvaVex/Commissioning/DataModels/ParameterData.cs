/*
 * A parameter as a workspace, profile or configuration file holds it.
 */
using ObvaVex.Targeting;
using ObvaVex.Targeting.BusinessModels;

namespace ObvaVex.Commissioning.DataModels
{
    public class ParameterData
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public DataKind DataKind { get; set; }

        public bool ReadOnly { get; set; }

        /// <summary>
        /// Lowest and highest value, as text of the kind (empty = none)
        /// </summary>
        public string Min { get; set; }

        public string Max { get; set; }

        public string DefaultValue { get; set; }

        public string UomSymbol { get; set; }

        /// <summary>
        /// Name of the boolean parameter that shows or hides this one (empty = always shown)
        /// </summary>
        public string Visibility { get; set; }

        public int Code { get; set; }

        public ParameterAttributes[] Attributes { get; set; } = new ParameterAttributes[0];

        public string[] Tags { get; set; } = new string[0];

        /// <summary>
        /// Where the parameter lies in the device memory
        /// </summary>
        public ParameterLayoutInfo Layout { get; set; }

        /// <summary>
        /// The value, as text of the kind, in a configuration
        /// </summary>
        public string Value { get; set; }
    }
}
