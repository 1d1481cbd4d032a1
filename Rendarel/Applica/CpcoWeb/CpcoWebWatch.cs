/*
 * The watch of a parameter of a cpCO controller reached through its web server: its section is
 * the controller variable of the same name, which the CpcoWebManager polls and writes.
 */
using Applica.Http;
using ObvaVex.Targeting;

namespace Applica.CpcoWeb
{
    /// <summary>
    /// Watch of a cpCO controller variable
    /// </summary>
    public class CpcoWebWatch : BaseHttpWatch
    {
        public CpcoWebWatch(BaseHttpManager baseHttpManager, ParameterInfo parameterInfo)
            : base(baseHttpManager, parameterInfo)
        {
            HttpSection = new HttpSection(parameterInfo.Name);

            HttpSection.PropertyChanged += HttpSection_PropertyChanged;
        }
    }
}
