/*
 * The watch of a parameter of a device monitored remotely through the Armilla cloud: its section
 * is the metric of the same name, which the ArmillaManager polls and writes.
 */
using Applica.Http;
using ObvaVex.Targeting;

namespace Rendarel.Armilla
{
    /// <summary>
    /// Watch of an Armilla metric
    /// </summary>
    public class ArmillaWatch : BaseHttpWatch
    {
        public ArmillaWatch(BaseHttpManager baseHttpManager, ParameterInfo parameterInfo)
            : base(baseHttpManager, parameterInfo)
        {
            HttpSection = new HttpSection(parameterInfo.Name);

            HttpSection.PropertyChanged += HttpSection_PropertyChanged;
        }
    }
}
