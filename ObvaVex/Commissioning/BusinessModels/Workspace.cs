/*
 * The open workspace: the application of the device with its parameters, profiles,
 * configurations, languages and memory layouts.
 */
using System.Collections.Generic;
using System.Linq;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class Workspace : ParametersManager<Parameter>
    {
        public bool IsOpen { get; set; }

        /// <summary>
        /// Gets or sets if the configurations changed since the workspace was opened or saved
        /// </summary>
        public bool IsModified { get; set; }

        /// <summary>
        /// Gets or sets the name of the content package the workspace comes from
        /// </summary>
        public string Name { get; set; }

        public ApplicationInfo Info { get; set; }

        public List<Profile> Profiles { get; } = new List<Profile>();

        public List<Configuration> Configurations { get; } = new List<Configuration>();

        public List<LanguageData> Languages { get; } = new List<LanguageData>();

        public List<CommissioningLayoutInfo> Layouts { get; } = new List<CommissioningLayoutInfo>();

        /// <summary>
        /// Gets the name prefixes of the alarm log slots, each shared by the code, time stamp and
        /// status parameters of the slot: the code parameter's name up to its last '_'
        /// </summary>
        public List<string> Alarms => Parameters.Where(item => item.HasAttribute(ParameterAttributes.AlarmCode) && item.Name.Contains("_"))
            .Select(item => Prefix(item.Name)).Distinct().ToList();

        /// <summary>
        /// Gets the alarms that the device raises: each parameter that tells if an alarm is active, with
        /// the parameter of the same name prefix (up to its last '_') that holds the alarm's code
        /// </summary>
        public IEnumerable<ActiveAlarm> AlarmsActive => Parameters.Where(item => item.HasAttribute(ParameterAttributes.AlarmActive))
            .Select(item => new ActiveAlarm
            {
                Name = item.Name,
                Code = Parameters.FirstOrDefault(code => code.HasAttribute(ParameterAttributes.AlarmActiveCode) && Prefix(code.Name) == Prefix(item.Name))?.Name,
            });

        private static string Prefix(string name) => name.Substring(0, name.LastIndexOf('_') + 1);

        public Parameter GetParameter(string name) => Parameters.FirstOrDefault(item => item.Name == name);

        /// <summary>
        /// Gets the language of that name (in any case), or null
        /// </summary>
        public LanguageData GetLanguage(string name)
            => Languages.FirstOrDefault(item => string.Equals(item.Name, name, System.StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Gives the data of a configuration, to export it
        /// </summary>
        public ConfigurationData ExportConfiguration(Configuration configuration) => configuration.Save();

        /// <summary>
        /// Gives the data of the workspace that is saved: its configurations
        /// </summary>
        public WorkspaceData Save()
        {
            return new WorkspaceData
            {
                Name = Name,
                Info = Info,
                Languages = Languages.ToArray(),
                Layouts = Layouts.ToArray(),
                Configurations = Configurations.Select(item => item.Save()).ToArray(),
            };
        }

        /// <summary>
        /// Tells the parameters that their unit and value text change with the unit zone
        /// </summary>
        public void OnConversionZoneChanged()
        {
            foreach (var parameter in Parameters)
            {
                parameter.OnPropertyChanged(nameof(Parameter.UoMSymbol));
                parameter.OnPropertyChanged(nameof(Parameter.Value));
            }
        }

        /// <summary>
        /// Empties the workspace
        /// </summary>
        public void Clear()
        {
            IsOpen = false;
            IsModified = false;
            Name = null;
            Info = null;
            Parameters.Clear();
            Profiles.Clear();
            Configurations.Clear();
            Languages.Clear();
            Layouts.Clear();
        }
    }
}
