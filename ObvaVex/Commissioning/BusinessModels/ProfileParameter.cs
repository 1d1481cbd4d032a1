/*
 * A parameter as a profile shows it: the value of the workspace parameter, with the profile's own
 * tags and attributes.
 */
using ObvaVex.Commissioning.DataModels;

namespace ObvaVex.Commissioning.BusinessModels
{
    public class ProfileParameter : Parameter
    {
        /// <summary>
        /// Gets the workspace parameter this one shows
        /// </summary>
        public Parameter Parameter { get; }

        public ProfileParameter(Parameter parameter, ParameterData data = null) : base(parameter, data)
        {
            Parameter = parameter;
        }
    }
}
