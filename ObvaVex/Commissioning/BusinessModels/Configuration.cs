/*
 * A configuration of an open workspace: a named set of parameter values.
 */
using System.Collections.Generic;
using System.Linq;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class Configuration
    {
        private readonly Workspace workspace;

        /// <summary>
        /// Gets the values, as text, by parameter name
        /// </summary>
        public Dictionary<string, string> Values { get; }

        public string Name { get; set; }

        public ConfigurationType Type { get; }

        public ApplicationInfo Info { get; set; }

        /// <summary>
        /// Gets the workspace parameters that the configuration holds a value for
        /// </summary>
        public IEnumerable<Parameter> Parameters => workspace?.Parameters.Where(item => Values.ContainsKey(item.Name)) ?? Enumerable.Empty<Parameter>();

        public Configuration(ConfigurationData data, Workspace workspace)
        {
            this.workspace = workspace;
            Name = data.Name;
            Type = data.Type;
            Info = data.Info ?? workspace?.Info;
            Values = (data.Parameters ?? new ParameterData[0]).Where(item => item.Value != null)
                .GroupBy(item => item.Name).ToDictionary(group => group.Key, group => group.Last().Value);
        }

        /// <summary>
        /// Gives the data of the configuration
        /// </summary>
        public ConfigurationData Save()
        {
            return new ConfigurationData
            {
                Name = Name,
                Type = Type,
                Info = Info,
                Parameters = Values.Select(item => new ParameterData { Name = item.Key, Value = item.Value }).ToArray(),
            };
        }

        public override string ToString() => Name;
    }
}
