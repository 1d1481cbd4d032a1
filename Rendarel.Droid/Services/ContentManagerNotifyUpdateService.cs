/*
 * Runs as a scheduled Android job that checks for cloud content updates in the background and
 * posts a notification when one is available. OnStartJob hands the work to a thread-pool task and
 * returns true, so the job stays active until that task calls JobFinished in its finally block.
 * The task checks connectivity first. It then sets the static workspace and commissioning
 * directory values, and only after that runs the update check.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using Android.Net;
using System;
using System.Threading.Tasks;
using Rendarel.Utils;
using System.Collections.Generic;
using Applica.Resources;
using ObvaVex.Commissioning.DataModels;
using ObvaVex.Commissioning;
using Android.OS;

namespace Rendarel.Droid.Services
{
    [Service(Permission = "android.permission.BIND_JOB_SERVICE")]
    public class ContentManagerNotifyUpdateService : JobService
    {
        bool IsConnected
        {
            get
            {
                // This is null when the connectivity service or the active network info is
                // missing, and GetValueOrDefault turns that into false; because of the &&,
                // TryConnect is only called when Android reports a connection.
                var result = (Android.App.Application.Context.GetSystemService(Context.ConnectivityService) as ConnectivityManager)?.ActiveNetworkInfo?.IsConnected;
                return result.GetValueOrDefault() && (DroidPlatformService.TryConnect(1000));
            }
        }

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            base.OnStartCommand(intent, flags, startId);
            return StartCommandResult.Sticky;
        }

        public override bool OnStartJob(JobParameters args)
        {
            Task.Run(() =>
            {
                try
                {
                    if (!IsConnected)
                    {
                        return;
                    }

                    WorkspacePathsProvider.AppName = string.Empty;
                    CommissioningConstants.ApplicationDir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                    CommissioningConstants.ApplicationDataDir = global::ObvaVex.Utils.PathUtils.Combine(new[] { Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, WorkspacePathsProvider.AppName });

                    if (RendareltionUtils.CheckForCloudUpdates())
                    {
                        Dictionary<string, string> extras = new Dictionary<string, string>();
                        // This key makes NativeNotify set the show-page action, so tapping the
                        // notification opens the named page.
                        extras.Add("NotificationLandingPageKey", "PacketsManagerViewModel");
                        DroidNotificationService.NativeNotify(this, ApplicaStrings.UpdateAvailable, Constants.ContentUpdateAvailableNotificationID, extras);
                    }
                    return;
                }
                catch { return; }
                finally { JobFinished(args, false); }
            });
            // Returning true tells the scheduler the work continues on another thread. The finally
            // block reports completion without a reschedule whether the task returned early,
            // succeeded or threw.
            return true;
        }

        public override bool OnStopJob(JobParameters args)
        {
            return true;
        }
    }
}
