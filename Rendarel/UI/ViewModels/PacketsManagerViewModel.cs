/*
 * Builds and manages the list of content packages stored on the device. InitList walks every
 * locally managed path and groups paths that share OEM id, product id, version and machine code
 * into one ManifestPackageAdapter. A group is marked connected when one of its paths is the
 * workspace currently open, and its paths are checked online for updates. InitListAsync runs that
 * rebuild under a loading indicator, while Refresh runs it through TaskUtils and then raises
 * RefreshEnd on the UI thread. Each group's menu offers update or download and delete, and both
 * actions end by calling InitListAsync, so the list is rebuilt after each change.
 */
namespace Rendarel.UI.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Windows.Input;
    using Rendarel.Resources;
    using Rendarel.ViewModels.BaseClasses;
    using Rendarel.ViewModels.DataModel;
    using ObvaVex;
    using ObvaVex.Commissioning;
    using ObvaVex.Commissioning.DataModels;
    using ObvaVex.Commissioning.ViewModels;
    using ObvaVex.Components.Commands;
    using ObvaVex.Components.Resources;
    using ObvaVex.Components.Services;
    using ObvaVex.Utils;

    /// <summary>
    /// A class containing the logic for the PacketsManagerViewModel.
    /// </summary>
    /// <seealso cref="BaseMobileNavigableViewModel" />
    public class PacketsManagerViewModel : BaseMobileNavigableViewModel
    {
        #region Fields
        /// <summary>
        /// The refresh command.
        /// </summary>
        private DelegateCommand refreshCommand;

        /// <summary>
        /// The registry service.
        /// </summary>
        private IRegistryService registryService;

        /// <summary>The package list</summary>
        private ObservableCollection<ManifestPackageAdapter> packageList;
        #endregion

        #region Events
        /// <summary>
        /// Occurs when refresh end.
        /// </summary>
        public event EventHandler RefreshEnd;
        #endregion

        #region Methods
        /// <summary>Notifies the refresh end.</summary>
        private void NotifyRefreshEnd()
        {
            // Notify the UI, using the dispatcher
            DispatcherService.ExecuteOnUiThread(() =>
            {
                // Notify the view asking to refresh
                this.RefreshEnd?.Invoke(this, EventArgs.Empty);
            });
        }
        #endregion

        #region Properties.Interface
        /// <summary>
        /// Gets the refresh command.
        /// </summary>
        /// <value>
        /// The refresh command.
        /// </value>
        public ICommand Refresh
        {
            // Created on first access and reused, so every binding to Refresh shares one command
            // instance.
            get { return this.refreshCommand ?? (this.refreshCommand = new DelegateCommand(this.ExecuteRefresh)); }
        }

        /// <summary>
        /// Gets the Registry Service.
        /// </summary>
        /// <value>
        /// The Registry Service.
        /// </value>
        protected IRegistryService RegistryService
        {
            // Resolved from the IoC container on first use and cached in the field for later
            // calls.
            get { return this.registryService ?? (this.registryService = ObvaVex.IoC.Instance.Resolve<IRegistryService>()); }
        }
        #endregion

        #region Properties.Data
        /// <summary>Gets or sets the package list.</summary>
        /// <value>The package list.</value>
        public ObservableCollection<ManifestPackageAdapter> PackageList
        {
            // The getter creates an empty collection on demand, so a view that binds before
            // InitList has run sees an empty list instead of null.
            get { return this.packageList ?? (this.packageList = new ObservableCollection<ManifestPackageAdapter>()); }
            // The setter is private: InitList replaces the whole collection through SetProperty,
            // and that is what tells bindings the list changed.
            private set { this.SetProperty(ref this.packageList, value); }
        }
        #endregion
        #region Constructor
        public PacketsManagerViewModel()
        {
            this.PageTitle = RendarelStrings.PacketsManager;
        }

        /// <summary>
        /// Initializes the list asynchronous.
        /// </summary>
        public void InitListAsync()
        {
            // The title is null, so only the updating message is shown while InitList runs inside
            // the loading operation.
            var operation = new LoadingOperation(null, RendarelStrings.Updating);
            this.LoadingService.ExecuteOperationAsync(operation, () => { this.InitList(); });
        }

        /// <summary>
        /// Initializes the list.
        /// </summary>
        private void InitList()
        {
            // Groups are built in a plain list first and published once at the end, so PackageList
            // never shows a half-built state.
            var auxPackageList = new List<ManifestPackageAdapter>();

            try
            {
                // Read once before the loop; when there is no connection, no update check is made
                // for any package.
                bool isConnectionAvailable = this.PlatformService.IsConnected();
                foreach (var path in WorkspacePackageProvider.GetAllLocalManagedPaths())
                {
                    // One PackageAdapter is made per managed path. IsConnected is true only when
                    // workspace data is loaded and this path's manifest file is the one the open
                    // workspace uses.
                    var packageAdapter = new PackageAdapter()
                    {
                        OemID = path.OemId,
                        ProjectGuid = path.ProductId,
                        Version = path.ProjectVersion,
                        MachineCode = path.MachineCode,
                        PathProvider = path,
                        IsConnected = MobileWorkspace.DataLoaded && path.ManifestFilePath.Equals(MobileWorkspace.Paths?.ManifestFilePath ?? string.Empty)
                    };

                    // The lookup compares this path's values with the group's values, which came
                    // from its manifest, so a path joins an existing group only when those agree;
                    // otherwise a new group is made.
                    var manifestPackageElement = auxPackageList.FirstOrDefault(r => r.OemID == path.OemId && r.ProjectGuid == path.ProductId && r.Version == path.ProjectVersion && r.MachineCode == path.MachineCode);
                    if (manifestPackageElement == null)
                    {
                        // Falls back to the package info file when the manifest file gives no
                        // result; if both give null, the group's identity fields stay null.
                        var manifest = ProductManifest.Load(path.ManifestFilePath) ?? ProductManifest.Load(path.PackageInfoFilePath);
                        manifestPackageElement = new ManifestPackageAdapter()
                        {
                            OemID = manifest?.OemID,
                            ProjectGuid = manifest?.ProjectID,
                            Version = manifest?.ProjectVersion,
                            MachineCode = manifest?.MachineCode,
                            GetMenuActions = this.GetMenuActions
                        };
                    }

                    // Manage the package
                    manifestPackageElement.PackageAdapterList.Add(packageAdapter);
                    // Recomputed after each add: a group counts as connected if any of its paths
                    // is the open workspace.
                    manifestPackageElement.IsConnected = manifestPackageElement.PackageAdapterList.Any(packageElement => packageElement.IsConnected);
                    // Runs over every adapter in the group, including ones checked on earlier
                    // iterations, so in a group with three paths the first path is checked three
                    // times.
                    manifestPackageElement.PackageAdapterList.ForEach(packageElement =>
                    {
                        // The short-circuit skips the network check when offline. When an update
                        // is found, its revision is stored in the registry under the product's
                        // ContentUpdateCheck key; this code only ever sets the flag to true.
                        if (isConnectionAvailable && WorkspacePackageProvider.UpdateAvailable(packageElement.PathProvider, out var revision, this.MobileWorkspace.GetEnvironment(), this.MobileWorkspace.GetTenant(), this.MobileWorkspace.GetToken()))
                        {
                            packageElement.UpdateAvailable = true;
                            this.RegistryService.TrySetValue(RegistryKeys.GetProductKey("ContentUpdateCheck", packageElement.PathProvider.OemId, packageElement.PathProvider.ProductId, packageElement.PathProvider.ProjectVersion), revision);
                        }
                    });

                    // Add the package adapter to the list
                    if (!auxPackageList.Contains(manifestPackageElement))
                    {
                        // A reused group is already in the list, so only a newly created group is
                        // appended.
                        auxPackageList.Add(manifestPackageElement);
                    }
                }
            }
            catch (Exception ex)
            {
                string stackTrace = ex.StackTrace;
                // Any exception stops the loop and shows a generic error; the groups collected up
                // to that point are still published below.
                this.DialogService.ShowMessage(new DialogMessageSettings(
                    RendarelStrings.UnknownError,
                    DialogMessageType.Error,
                    DialogButton.Ok));
            }

            // Runs even after an error, because it sits outside the try block.
            this.PackageList = new ObservableCollection<ManifestPackageAdapter>(auxPackageList);
        }

        /// <summary>
        /// Executes the refresh.
        /// </summary>
        private void ExecuteRefresh()
        {
            // Rebuilds inside the action and raises RefreshEnd only after InitList returns, so
            // listeners are notified after the new list is set.
            TaskUtils.DoAction(() =>
            {
                this.InitList();
                this.NotifyRefreshEnd();
            }, "ExecuteRefresh");
        }

        /// <summary>Gets the menu actions.</summary>
        /// <param name="packageAdapter">The package adapter.</param>
        /// <returns></returns>
        private Dictionary<string, Action<ManifestPackageAdapter>> GetMenuActions(ManifestPackageAdapter packageAdapter)
        {
            // Keys are the display labels, and values are the handlers the view calls for the
            // chosen entry.
            var optionList = new Dictionary<string, Action<ManifestPackageAdapter>>();

            // The package currently open in the workspace gets an empty menu, so it can be neither
            // updated nor deleted from here.
            if (packageAdapter.IsConnected)
            {
                return optionList;
            }

            if (packageAdapter.IsUpdateAvailable)
            {
                // The label is Update when the group already has a revision and Download when it
                // has none, but both entries call Update.
                optionList.Add(packageAdapter.Revision != null ? RendarelStrings.Update : ComponentsStrings.Download, this.Update);
            }

            // Delete is offered for every group that is not connected, whether or not an update is
            // available.
            optionList.Add(RendarelStrings.Delete, this.Delete);

            return optionList;
        }

        /// <summary>Deletes the specified package adapter.</summary>
        /// <param name="packageAdapter">The package adapter.</param>
        private void Delete(ManifestPackageAdapter packageAdapter)
        {
            TaskUtils.DoAction(() =>
            {
                // Only an explicit Yes proceeds; No and Cancel both return without touching the
                // disk.
                if (this.DialogService.ShowMessage(new DialogMessageSettings(
                    RendarelStrings.DeleteConfirmation,
                    DialogMessageType.Information,
                    DialogButton.YesNoCancel)) != DialogResult.Yes)
                {
                    return;
                }

                packageAdapter.PackageAdapterList.ForEach(provider =>
                {
                    // Deletes the version folder together with everything under it.
                    if (Directory.Exists(provider.PathProvider.VersionFolder))
                    {
                        Directory.Delete(provider.PathProvider.VersionFolder, true);
                    }

                    // Also removes files whose path, minus its last extension, equals the version
                    // folder. For example, a file ProductPath/1.2.0.zip beside the folder
                    // ProductPath/1.2.0 is deleted.
                    Directory.GetFiles(provider.PathProvider.ProductPath)
                        .Where(file => Path.ChangeExtension(file, null) == provider.PathProvider.VersionFolder)
                        .ForEach(file => File.Delete(file));

                    // Runs once for each path of the group; the Contains check turns every removal
                    // after the first into a no-op.
                    if (this.PackageList.Contains(packageAdapter))
                    {
                        this.PackageList.Remove(packageAdapter);
                    }
                });

                // Rebuilds the list from what remains on disk after the deletion.
                this.InitListAsync();
            }, "Delete");
        }

        /// <summary>Updates the specified package adapter.</summary>
        /// <param name="packageAdapter">The package adapter.</param>
        private void Update(ManifestPackageAdapter packageAdapter)
        {
            // The operation is titled Update when any path already has a manifest file path, and
            // Download otherwise.
            var operation = new LoadingOperation(
                string.Empty,
                packageAdapter.PackageAdapterList.Any(package => package.PathProvider.ManifestFilePath != null) ? RendarelStrings.Update : ComponentsStrings.Download);

            this.LoadingService.ExecuteOperationAsync(operation, () =>
            {
                packageAdapter.PackageAdapterList.ForEach(provider =>
                {
                    // Each path of the group is brought up to date in turn. The call gets the same
                    // loading operation plus the workspace's device idiom, category and language
                    // selections, environment, tenant and token.
                    WorkspacePackageProvider.EnsureWorkspacePackage(
                        provider.PathProvider,
                        operation,
                        true,
                        this.MobileWorkspace.GetDeviceIdiom(),
                        this.MobileWorkspace.GetCategoryTargetToDownload(),
                        this.MobileWorkspace.GetCategoriesToDownload(),
                        this.MobileWorkspace.GetLanguagesToDownload(),
                        this.MobileWorkspace.GetEnvironment(),
                        this.MobileWorkspace.GetTenant(),
                        this.MobileWorkspace.GetToken());
                });

                // Runs only after every path has been processed, so the rebuilt list reflects the
                // new state.
                this.InitListAsync();
            });
        }

        #endregion
    }
}
