/* The SetAppConfig web service: the app takes the setting that a web screen gives (its CreateRequestedViewModel). */
using ObvaVex.Commissioning.WebServices.Atvise.DataModels.Request;

namespace ObvaVex.Commissioning.WebServices.Atvise.Services
{
    /// <summary>
    /// Base of the web service that sets an app setting
    /// </summary>
    public abstract class BaseSetAppConfigService : BaseProcessedRequestService<SetAppConfigRequest>
    {
    }
}
