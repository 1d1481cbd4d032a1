/*
 * The platform service of a desktop host: the application data folder of the commissioning, the
 * user's documents, the entry assembly's version, the network state of the interfaces, and the
 * shell to open a file or folder. A platform overrides what it does its own way.
 */
using System;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Runtime.InteropServices;
using ObvaVex.Commissioning;
using ObvaVex.Utils;

namespace ObvaVex.Components.Services
{
    public class DefaultPlatformService : IPlatformService
    {
        /// <summary>
        /// Raised when the device goes online (true) or offline (false)
        /// </summary>
        public event EventHandler<bool> ConnectionStatusChanged;

        public virtual string ApplicationDataDirectory => CommissioningConstants.ApplicationDataDir;

        public virtual string ApplicationReservedDirectory => PathUtils.Combine(ApplicationDataDirectory, "Reserved");

        public virtual string AssemblyVersion => (IoC.Instance.EntryAssembly ?? Assembly.GetEntryAssembly())?.GetName().Version?.ToString() ?? string.Empty;

        public virtual PlatformOS CurrentPlatformOS => RuntimeInformation.IsOSPlatform(OSPlatform.Windows) ? PlatformOS.WINDOWS : PlatformOS.LINUX;

        public virtual string DocumentsDirectory => System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments, System.Environment.SpecialFolderOption.Create);

        public virtual string RendareltionDataDirectory => PathUtils.Combine(ApplicationDataDirectory, "Rendareltion");

        public virtual bool IsConnected(int timeout = 1000) => NetworkInterface.GetIsNetworkAvailable();

        public virtual void OpenFilePath(string path)
        {
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        protected void OnConnectionStatusChanged(bool connected) => ConnectionStatusChanged?.Invoke(this, connected);
    }
}
