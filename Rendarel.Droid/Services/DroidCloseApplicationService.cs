/*
 * Closes the app by finishing the current activity and every activity below it that shares its
 * affinity.
 */
using Rendarel.Services.Contracts;
using Plugin.CurrentActivity;

namespace Rendarel.Droid.Services
{
    public class DroidCloseApplicationService : ICloseApplication
    {
        public void CloseApplication()
        {
            var cac = CrossCurrentActivity.Current;
            cac.Activity.FinishAffinity();
        }
    }
}
