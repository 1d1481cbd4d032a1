/*
 * Reports "mobile" for the phone idiom and "tablet" for every other Xamarin.Forms idiom.
 */
using Rendarel.Services;
using Xamarin.Forms;

namespace Rendarel.Droid.Services
{
    public class DroidIdiomService : DefaultIdiomService
    {
        public override string GetIdiom()
        {
            if (Xamarin.Forms.Device.Idiom == TargetIdiom.Phone)
                return "mobile";

            return "tablet";
        }
    }
}
