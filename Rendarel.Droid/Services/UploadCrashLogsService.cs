/*
 * Job service, started by the platform job scheduler, that uploads crash logs in the background.
 * OnStartJob moves the work to a thread-pool task and returns true, which tells the scheduler the
 * job stays running until JobFinished is called. The upload runs only when a network is active and
 * TryConnect reaches a site within one second.
 */
using Android.App;
using Android.App.Job;
using Android.Content;
using Rendarel.Utils;
using System.Threading.Tasks;
using ApplicationInstance = Android.App.Application;
using ConnectivityManager = Android.Net.ConnectivityManager;

namespace Rendarel.Droid.Services
{
    /// <summary>
    /// Service that uploads crash logs
    /// </summary>
    [Service(Permission = "android.permission.BIND_JOB_SERVICE")]
    public class UploadCrashLogsService : JobService
    {
        /// <summary>
        /// Checked anew on each run; the cheap active-network test comes first, so the HTTP probe
        /// runs only when a network exists.
        /// </summary>
        private bool IsConnected => (((ConnectivityManager)ApplicationInstance.Context.GetSystemService(Context.ConnectivityService))?.ActiveNetworkInfo?.IsConnected ?? false) && DroidPlatformService.TryConnect(1000);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            base.OnStartCommand(intent, flags, startId);
            // Sticky asks the system to recreate the service if it is killed.
            return StartCommandResult.Sticky;
        }

        public override bool OnStartJob(JobParameters args)
        {
            _ = Task.Run(() =>
            {
                if (!IsConnected)
                {
                    // Offline, the job ends without asking for a reschedule.
                    JobFinished(args, false);
                    return;
                }

                bool success = RendareltionUtils.UploadCrashLogs();
                // The second argument asks for a reschedule, so a failed upload is retried later
                // and a successful one is not.
                JobFinished(args, !success);
            });

            return true;
        }

        public override bool OnStopJob(JobParameters args)
        {
            // Returning true asks the scheduler to run the job again if the system stops it early.
            return true;
        }
    }
}
