/*
 * Supplies Android folder paths, the app version and online checks to the shared platform service,
 * and turns network-state receiver callbacks into connection-status changes. IsConnected first
 * asks the connectivity manager whether a network is active, and only then calls TryConnect.
 * TryConnect sends HTTP requests to three well-known sites in parallel and reports online if any
 * of them finished successfully within the timeout. TryConnect is static, so the background upload
 * job services reuse it without creating an instance.
 */
using Android.Net;
using Rendarel.Services.Contracts;
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Rendarel.Droid.Services
{
    using Application = Android.App.Application;

    public class DroidPlatformService : DefaultPlatformService, Receivers.INetworkStateReceiverListener
    {
        /// <summary>
        /// Fetched once when the instance is built and shared by every IsConnected call.
        /// </summary>
        ConnectivityManager connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Android.Content.Context.ConnectivityService);

        public override string ApplicationDataDirectory => Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);

        public override string DocumentsDirectory => Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

        /// <summary>
        /// Resolves to the same Documents folder as DocumentsDirectory.
        /// </summary>
        public override string ApplicationReservedDirectory => Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);

        public override string AssemblyVersion
        {
            get
            {
                try
                {
                    // Flag 0 asks for package info with no extra fields; any failure, such as a
                    // missing package, yields an empty string instead of an exception.
                    return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
                }
                catch (Exception)
                {
                    return string.Empty;
                }
            }
        }

        public override PlatformOS CurrentPlatformOS => PlatformOS.ANDROID;

        public override bool IsConnected(int timeout)
        {
            NetworkInfo info = connectivityManager.ActiveNetworkInfo;
            // A null active network counts as offline, so no HTTP request is sent.
            if (!(info?.IsConnected ?? false))
                return false;

            return TryConnect(timeout);
        }

        public static bool TryConnect(int timeout)
        {
            var sites = Rendarel.Utils.RendareltionSettings.ProbeURLs?.Split(',') ?? new string[] { "http://clients3.google.com/generate_204",
                                       "http://www.baidu.com",
                                       "http://www.microsoft.com"};

            var tasks = new List<Task<bool>>();
            foreach (var site in sites)
            {
                Task<bool> request = TaskUtils.DoAction(() =>
                {
                    WebClient webClient = null;
                    try
                    {
                        using (webClient = new WebClient())
                        {
                            // Revalidate makes any cached copy be checked with the server, so a
                            // cached page cannot report the device as online.
                            webClient.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.Revalidate);
                            using (webClient.OpenRead(site))
                            {
                                return true;
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    finally
                    {
                        webClient?.Dispose();
                    }
                }, "TryConnect");

                tasks.Add(request);
            }
            var t = tasks.ToArray();
            // Returns when a request succeeds, when every request has finished or after timeout
            // milliseconds; requests still running are neither awaited nor counted, so a success
            // that arrives after the timeout is ignored.
            var pending = new List<Task<bool>>(t);
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (pending.Count > 0)
            {
                int remaining = timeout < 0 ? timeout : (int)Math.Max(0L, timeout - watch.ElapsedMilliseconds);
                int done = Task.WaitAny(pending.ToArray(), remaining);
                if (done < 0 || pending[done].Result)
                    break;
                pending.RemoveAt(done);
            }

            bool connected = false;
            foreach (var task in tasks)
            {
                if (task.IsCompleted)
                {
                    // One reachable site is enough: finished results false and true, with a third
                    // still running, give true.
                    connected |= task.Result;
                    task.Dispose();
                }
            }

            return connected;
        }

        /// <summary>
        /// Called by the network-state receiver and forwarded to the base class as a status change.
        /// </summary>
        public void NetworkAvailable()
        {
            OnConnectionStatusChanged(true);
        }

        public void NetworkUnavailable()
        {
            OnConnectionStatusChanged(false);
        }
    }
}
