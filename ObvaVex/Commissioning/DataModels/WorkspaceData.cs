/*
 * Everything needed to open a workspace: the application, its parameters and memory layouts,
 * profiles, languages and configurations.
 */
using ObvaVex.Commissioning.WebServices.Models;
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.DataModels
{
    public class WorkspaceData
    {
        /// <summary>
        /// Name of the content package the workspace comes from
        /// </summary>
        public string Name { get; set; }

        public ApplicationInfo Info { get; set; }

        public ParameterData[] Parameters { get; set; } = new ParameterData[0];

        public ProfileData[] Profiles { get; set; } = new ProfileData[0];

        public LanguageData[] Languages { get; set; } = new LanguageData[0];

        public ConfigurationData[] Configurations { get; set; } = new ConfigurationData[0];

        public CommissioningLayoutInfo[] Layouts { get; set; } = new CommissioningLayoutInfo[0];

        /// <summary>
        /// The largest requests that the device takes
        /// </summary>
        public ChartData[] Charts { get; set; } = new ChartData[0];

        public ModbusCommandsInfo ModbusCommandsInfo { get; set; } = new ModbusCommandsInfo();
    }
}
