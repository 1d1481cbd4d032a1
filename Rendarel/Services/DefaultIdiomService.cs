/*
 * Reports the device form factor as "tablet" for tablets and as "mobile" for every other idiom.
 */
using Rendarel.Services.Contracts;
using Xamarin.Essentials;

namespace Rendarel.Services
{
    ///<inheritdoc cref="IIdiomService"/>
    public class DefaultIdiomService : IIdiomService
    {
        #region IIdiomService Implementation
        public virtual string GetIdiom()
        {
            // Phone, desktop, TV, watch and unknown idioms all fall through to "mobile".
            if (DeviceInfo.Idiom == DeviceIdiom.Tablet)
            {
                return "tablet";
            }
            return "mobile";
        }
        #endregion
    }
}
