/*
 * Job service, started by the platform job scheduler, that uploads application logs in the
 * background. OnStartJob starts the upload on a thread-pool task and returns true, so the
 * scheduler treats the job as running until JobFinished is called. Nothing is uploaded unless a
 * network is active and TryConnect gets a response within one second.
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
    /// Service that uploads logs
    /// </summary>
    [Service(Permission = "android.permission.BIND_JOB_SERVICE")]
    public class UploadLogsService : JobService
    {
        /// <summary>
        /// Each read queries the connectivity manager again; the one-second probe runs only after
        /// an active network is found.
        /// </summary>
        private bool IsConnected => (((ConnectivityManager)ApplicationInstance.Context.GetSystemService(Context.ConnectivityService))?.ActiveNetworkInfo?.IsConnected ?? false) && DroidPlatformService.TryConnect(1000);

        public override StartCommandResult OnStartCommand(Intent intent, StartCommandFlags flags, int startId)
        {
            base.OnStartCommand(intent, flags, startId);
            return StartCommandResult.Sticky;
        }

        public override bool OnStartJob(JobParameters args)
        {
            _ = Task.Run(() =>
            {
                if (!IsConnected)
                {
                    // With no connection the job ends and no reschedule is requested.
                    JobFinished(args, false);
                    return;
                }

                bool success = RendareltionUtils.UploadLogs();
                // The reschedule flag is the inverse of success, so only failed uploads are tried
                // again later.
                JobFinished(args, !success);
            });

            return true;
        }

        public override bool OnStopJob(JobParameters args)
        {
            // Returning true asks for the job to be rescheduled if the system stops it early.
            return true;
        }
    }
}
