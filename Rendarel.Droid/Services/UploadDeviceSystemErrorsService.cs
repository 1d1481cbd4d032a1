/*
 * Job service, started by the platform job scheduler, that uploads recorded device system errors
 * in the background. The work runs on a thread-pool task, and OnStartJob returns true to keep the
 * job open until JobFinished is called. It uploads only when a network is active and one of
 * TryConnect's sites answers within a second.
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
    [Service(Permission = "android.permission.BIND_JOB_SERVICE")]
    public class UploadDeviceSystemErrorsService : JobService
    {
        /// <summary>
        /// Re-evaluated each run; the HTTP probe is skipped when no network is active.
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
                    // No connection ends this run and requests no reschedule.
                    JobFinished(args, false);
                    return;
                }

                bool success = RendareltionUtils.UploadDeviceSystemErrors();
                // Passing !success asks the scheduler to retry only when the upload failed.
                JobFinished(args, !success);
            });

            return true;
        }

        public override bool OnStopJob(JobParameters args)
        {
            // True requests a reschedule when the system cancels the job before it finishes.
            return true;
        }
    }
}
