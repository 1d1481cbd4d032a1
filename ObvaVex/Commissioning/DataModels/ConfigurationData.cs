/*
 * A configuration as a file holds it: a named set of parameter values for an application.
 */
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.DataModels
{
    public class ConfigurationData
    {
        public string Name { get; set; }

        public ConfigurationType Type { get; set; }

        public ApplicationInfo Info { get; set; }

        public ParameterData[] Parameters { get; set; } = new ParameterData[0];

        /// <summary>
        /// Writes the configuration to a file, in the secured form or as plain JSON
        /// </summary>
        public void Save(string path, bool secured)
        {
            SecuredData<ConfigurationData>.Save(this, path, secured);
        }
    }
}
