/*
 * The base of the HTTP backends (device web server, cloud): polls the monitored sections in
 * batches of at most MaxReadCount, no more often than every MinPollingDelay ms, and first sends
 * the queued writes, at most MaxWriteCount a cycle. A failed request ends the polling and
 * raises ConnectionLost. It also keeps the content of the model that the backend's device runs:
 * its package in the cloud cache (downloaded when the cloud holds a newer one), and the model
 * last opened in the settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObvaVex;
using ObvaVex.Commissioning;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning.ViewModels;
using ObvaVex.Components.Services;
using ObvaVex.Targeting;

namespace Applica.Http
{
    /// <summary>
    /// Polls and writes the sections of an HTTP backend
    /// </summary>
    public abstract class BaseHttpManager
    {
        #region Fields / Attributes

        private readonly List<HttpSection> sections = new List<HttpSection>();
        private readonly List<HttpSection> writeSections = new List<HttpSection>();
        private const string STRING_FOLDER_KEY = "StringFolder";
        private CancellationTokenSource monitoring;
        private WorkspacePathsProvider modelPaths;

        #endregion

        #region Events

        /// <summary>
        /// Raised when every monitored section has been read once
        /// </summary>
        public event EventHandler FirstMonitoringCompleted;

        /// <summary>
        /// Raised when a request fails; the polling ends
        /// </summary>
        public event EventHandler ConnectionLost;

        #endregion

        #region Getter / Setters

        /// <summary>
        /// Gets or sets whether the polling runs (false while the app sleeps)
        /// </summary>
        public static bool MonitoringEnabled { get; set; } = true;

        /// <summary>
        /// Gets or sets what to do when the polling starts, before the first request
        /// </summary>
        public Action OnStartMonitoring { get; set; }

        /// <summary>
        /// Gets or sets what to do when the polling has ended, after the last request
        /// </summary>
        public Action OnStopMonitoring { get; set; }

        protected abstract int MaxReadCount { get; }

        protected abstract int MaxWriteCount { get; }

        protected abstract int MinPollingDelay { get; }

        #endregion

        #region Methods

        public abstract Task<bool> ReadSection(HttpSection section);

        public abstract Task<bool> ReadSections(IEnumerable<HttpSection> sections);

        public abstract Task<bool> WriteSection(HttpSection section);

        /// <summary>
        /// Polls <paramref name="section"/> from now on
        /// </summary>
        public void AddSection(HttpSection section)
        {
            lock (sections)
                if (!sections.Contains(section))
                    sections.Add(section);
        }

        /// <summary>
        /// Stops polling <paramref name="section"/>
        /// </summary>
        public void RemoveSection(HttpSection section)
        {
            lock (sections)
                sections.Remove(section);
        }

        /// <summary>
        /// Queues the write of <paramref name="section"/>'s value
        /// </summary>
        public void AddWriteSection(HttpSection section)
        {
            lock (writeSections)
                writeSections.Add(section);
        }

        /// <summary>
        /// Starts the polling (ending the one running), which runs until StopMonitoring or a failure
        /// </summary>
        public Task StartMonitoring()
        {
            StopMonitoring();
            monitoring = new CancellationTokenSource();
            var token = monitoring.Token;
            return Task.Run(() => Monitor(token));
        }

        /// <summary>
        /// Ends the polling after its current request
        /// </summary>
        public void StopMonitoring()
        {
            monitoring?.Cancel();
            monitoring = null;
        }

        /// <summary>
        /// Gets the folders of the model's content package in the cloud cache
        /// </summary>
        public WorkspacePathsProvider GetInfoToLoadLocalFolders(ModelInfoFolder folder)
        {
            var paths = new WorkspacePathsProvider { AppFolder = CommissioningConstants.CloudCacheDir };
            paths.SetProductPath(folder.OemId, folder.ProjectGuid, folder.Version, folder.MachineCode);
            return paths;
        }

        /// <summary>
        /// Downloads the content package of the workspace's model (its ShellInfo) if the cloud holds a newer one
        /// </summary>
        /// <returns>Success if the package is in the cloud cache</returns>
        public CheckCloudContentResult CheckCloudContent(WorkspaceDesignerViewModel workspace)
        {
            modelPaths = workspace.ShellInfo;
            WorkspacePackageProvider.EnsureWorkspacePackage(modelPaths, null, false, workspace.GetDeviceIdiom(), workspace.GetCategoryTargetToDownload(),
                workspace.GetCategoriesToDownload(), workspace.GetLanguagesToDownload(), workspace.GetEnvironment(), workspace.GetTenant(), workspace.GetToken());
            return Directory.Exists(modelPaths.VersionFolder) ? CheckCloudContentResult.Success : CheckCloudContentResult.DownloadError;
        }

        /// <summary>
        /// Deletes the version folders of the model's product that hold no package (neither its
        /// information nor its manifest): what a failed download left
        /// </summary>
        public void CleanupCloudStorage()
        {
            if (modelPaths == null || !Directory.Exists(modelPaths.ProductPath))
                return;
            foreach (var folder in Directory.GetDirectories(modelPaths.ProductPath).Where(folder => !File.Exists(folder + ".json") && !File.Exists(Path.Combine(folder, "manifest.json"))))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Keeps in the settings the model whose texts are open (opened), or forgets it
        /// </summary>
        public void SetStringFolderOnSettings(ModelInfoFolder folder, bool opened)
            => IoC.Instance.Resolve<IRegistryService>().TrySetValue(STRING_FOLDER_KEY, opened ? GetInfoToLoadLocalFolders(folder).VersionFolder : null);

        private async Task Monitor(CancellationToken token)
        {
            OnStartMonitoring?.Invoke();
            try
            {
                for (var first = true; !token.IsCancellationRequested;)
                {
                    var cycle = Task.Delay(MinPollingDelay);
                    if (MonitoringEnabled)
                    {
                        if (!await Cycle(token))
                        {
                            ConnectionLost?.Invoke(this, EventArgs.Empty);
                            return;
                        }
                        if (first && !token.IsCancellationRequested)
                            FirstMonitoringCompleted?.Invoke(this, EventArgs.Empty);
                        first = false;
                    }
                    await cycle;
                }
            }
            finally
            {
                OnStopMonitoring?.Invoke();
            }
        }

        private async Task<bool> Cycle(CancellationToken token)
        {
            HttpSection[] writes, reads;
            lock (writeSections)
            {
                writes = writeSections.Take(MaxWriteCount).ToArray();
                writeSections.RemoveRange(0, writes.Length);
            }
            foreach (var section in writes)
                if (!await WriteSection(section))
                    return false;
            lock (sections)
                reads = sections.ToArray();
            for (var i = 0; i < reads.Length && !token.IsCancellationRequested; i += MaxReadCount)
                if (!await ReadSections(reads.Skip(i).Take(MaxReadCount).ToArray()))
                    return false;
            return true;
        }

        #endregion
    }
}
