/*
 * Converts between the device's commissioning model and the workspace data.
 */
using System;
using System.Linq;
using ObvaVex.Targeting;

namespace ObvaVex.Commissioning.DataModels
{
    /// <summary>
    /// Maps parameters between two forms: the model keeps attributes as one bitmask and tags as one
    /// comma-separated string, while the workspace data keeps both as arrays. Converting to data
    /// and back trims the tags and drops empty ones, so " a,,b " returns as "a,b".
    /// </summary>
    public static class WorkspaceConverter
    {
        /// <summary>
        /// Builds the data of the workspace of a device's model
        /// </summary>
        public static WorkspaceData ToWorkspaceData(this CommissioningInfo info, string packageName, LanguageData[] languages, ProfileData[] profiles, ConfigurationData[] configurations)
        {
            // Parameters are converted one by one, while layouts and the application info are
            // passed on as they are. Charts and ModbusCommandsInfo are not set here, so they keep
            // their initial values: an empty array and a new instance.
            return new WorkspaceData
            {
                Name = packageName,
                Info = info.Info,
                Parameters = info.Parameters.Select(ConvertParameter).ToArray(),
                Layouts = info.Layouts,
                Languages = languages,
                Profiles = profiles,
                Configurations = configurations,
            };
        }

        /// <summary>
        /// Gives the workspace data of a parameter of the model
        /// </summary>
        public static ParameterData ConvertParameter(this ParameterInfo parameter)
        {
            // Each of the 32 bits is tested on its own. A mask of 5 (bits 0 and 2) gives the flags
            // 1 and 4. A null TagsString gives no tags, and "a, b,,c" gives a, b and c.
            // Description and Value are left unset.
            return new ParameterData
            {
                Name = parameter.Name,
                DataKind = parameter.DataKind,
                ReadOnly = parameter.ReadOnly,
                Min = parameter.Min,
                Max = parameter.Max,
                DefaultValue = parameter.DefaultValue,
                UomSymbol = parameter.UomSymbol,
                Visibility = parameter.Visibility,
                Code = parameter.Code,
                Attributes = Enumerable.Range(0, 32).Select(bit => 1u << bit).Where(flag => (parameter.Attributes & flag) != 0).Select(flag => (ParameterAttributes)flag).ToArray(),
                Tags = (parameter.TagsString ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(tag => tag.Trim()).ToArray(),
            };
        }

        /// <summary>
        /// Gives the model description of a parameter of the workspace data
        /// </summary>
        public static ParameterInfo ConvertParameter(this ParameterData parameter)
        {
            // This reverses the other overload. The attributes are ORed into one mask, so flags 1
            // and 4 give 5. Null arrays count as empty, and the tags a and b are joined as "a,b".
            return new ParameterInfo
            {
                Name = parameter.Name,
                DataKind = parameter.DataKind,
                ReadOnly = parameter.ReadOnly,
                Min = parameter.Min,
                Max = parameter.Max,
                DefaultValue = parameter.DefaultValue,
                UomSymbol = parameter.UomSymbol,
                Visibility = parameter.Visibility,
                Code = parameter.Code,
                Attributes = (parameter.Attributes ?? new ParameterAttributes[0]).Aggregate(0u, (mask, attribute) => mask | (uint)attribute),
                TagsString = string.Join(",", parameter.Tags ?? new string[0]),
            };
        }
    }
}
