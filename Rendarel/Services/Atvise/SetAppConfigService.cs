/*
 * Applies one app configuration setting from a request, handling only the background-color key,
 * and reports whether it was applied.
 */
using Rendarel.ViewModels.BaseClasses;
using Applica.Resources;

using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;
using ObvaVex.Commissioning.WebServices.Atvise.Services;
using ObvaVex.Components.ViewModels;
using ObvaVex;
using Xamarin.Forms;
using ObvaVex.Commissioning.ViewModels;

namespace Rendarel.Services.Atvise
{
    public class SetAppConfigService : BaseSetAppConfigService
    {
        protected override bool CreateRequestedViewModel(SetAppConfigRequest setAppConfigRequest)
        {
            try
            {
                // Settings are stored only when the resolved workspace is a MobileWorkspace;
                // otherwise nothing changes and false is returned.
                if (!(IoC.Instance.Resolve<WorkspaceDesignerViewModel>() is MobileWorkspace workspace))
                {
                    return false;
                }
                switch (setAppConfigRequest.key)
                {
                    case "background-color":
                        try
                        {
                            // A value that parses to Color.Default, or whose parsing throws, is
                            // rejected. Otherwise the original string, not the parsed color, is
                            // stored.
                            if (Color.FromHex(setAppConfigRequest.value) == Color.Default)
                            {
                                return false;
                            }
                            workspace.UIBackgroundColor = setAppConfigRequest.value;
                            return true;
                        }
                        catch
                        {
                            return false;
                        }
                    default:
                        break;
                }
            }
            catch
            {
                return false;
            }
            return false;
        }
    }
}
