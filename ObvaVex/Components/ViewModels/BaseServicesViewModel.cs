/*
 * Base of the view models that use the application's services: dialogs, loading, settings,
 * platform and UI thread, each resolved from IoC when first used.
 */
using ObvaVex.Components.Services;

namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Represents a view model that uses the application's services
    /// </summary>
    public abstract class BaseServicesViewModel : BaseViewModel
    {
        #region Fields / Attributes

        private IDialogService dialogService;
        private ILoadingService loadingService;
        private IRegistryService registryService;
        private IPlatformService platformService;
        private IDispatcherService dispatcherService;

        #endregion

        #region Getter / Setters

        public IDialogService DialogService => dialogService ?? (dialogService = IoC.Instance.Resolve<IDialogService>());
        public ILoadingService LoadingService => loadingService ?? (loadingService = IoC.Instance.Resolve<ILoadingService>());
        public IRegistryService RegistryService => registryService ?? (registryService = IoC.Instance.Resolve<IRegistryService>());
        public IPlatformService PlatformService => platformService ?? (platformService = IoC.Instance.Resolve<IPlatformService>());
        public IDispatcherService DispatcherService => dispatcherService ?? (dispatcherService = IoC.Instance.Resolve<IDispatcherService>());

        #endregion
    }
}
