/*
 * Stand-in for Mono.Android (not served by any registry here): a service that runs scheduled jobs.
 */
using Android.Content;
using Android.OS;

namespace Android.App.Job
{
    /// <summary>
    /// A service that the job scheduler runs its jobs on.
    /// </summary>
    public abstract class JobService : Service
    {
        #region Methods

        /// <summary>
        /// The scheduler talks to the service itself.
        /// </summary>
        public sealed override IBinder OnBind(Intent intent) => new Binder();

        /// <summary>
        /// Runs the job, on the UI thread; true when it goes on in the background until <see cref="JobFinished"/>.
        /// </summary>
        public abstract bool OnStartJob(JobParameters @params);

        /// <summary>
        /// Called when the scheduler stops the job before it finished; true to have it run again.
        /// </summary>
        public abstract bool OnStopJob(JobParameters @params);

        /// <summary>
        /// Tells the scheduler the job is done, and whether it should run again after its back-off.
        /// </summary>
        public void JobFinished(JobParameters @params, bool wantsReschedule) =>
            ((JobScheduler)GetSystemService("jobscheduler")).Finished(@params.Job, wantsReschedule);

        #endregion
    }
}
