/*
 * Stand-in for Mono.Android (not served by any registry here): the job scheduler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.App.Job
{
    /// <summary>
    /// The device's job scheduler (the system service "jobscheduler"). It keeps one pending job per
    /// id (a job scheduled under the id of another replaces it) and runs each on its service once
    /// its minimum latency has passed (a periodic one every interval); a job that asks to run again
    /// does so after its back-off, which an exponential policy doubles each time.
    /// </summary>
    public class JobScheduler : Java.Lang.Object
    {
        #region Constants

        /// <summary>
        /// What <see cref="Schedule"/> answers when the job is taken.
        /// </summary>
        public const int ResultSuccess = 1;

        #endregion

        #region Fields

        private readonly Dictionary<int, JobInfo> pending = new Dictionary<int, JobInfo>();
        private readonly Dictionary<JobInfo, int> failures = new Dictionary<JobInfo, int>();
        private readonly Handler handler = new Handler(Looper.MainLooper);

        #endregion

        #region Properties

        /// <summary>
        /// The jobs scheduled and not done.
        /// </summary>
        public IList<JobInfo> AllPendingJobs
        {
            get { lock (pending) return pending.Values.ToList(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Schedules <paramref name="job"/>, in place of the pending job of its id.
        /// </summary>
        public int Schedule(JobInfo job)
        {
            lock (pending)
                pending[job.Id] = job;
            RunLater(job, job.IsPeriodic ? job.IntervalMillis : job.MinLatencyMillis);
            return ResultSuccess;
        }

        /// <summary>
        /// Drops every scheduled job, so that none of them runs again.
        /// </summary>
        public void CancelAll()
        {
            lock (pending)
                pending.Clear();
        }

        /// <summary>
        /// Stand-in only: runs the pending job <paramref name="jobId"/> now, as the developer tools
        /// force a job; false when no job of that id is pending.
        /// </summary>
        public bool Run(int jobId)
        {
            JobInfo job;
            lock (pending)
                if (!pending.TryGetValue(jobId, out job))
                    return false;
            handler.Post(() => Start(job));
            return true;
        }

        internal void Finished(JobInfo job, bool wantsReschedule)
        {
            int failed;
            lock (pending)
            {
                if (!pending.TryGetValue(job.Id, out var current) || current != job)
                    return;
                failures.TryGetValue(job, out failed);
                failures[job] = failed = wantsReschedule ? failed + 1 : 0;
                if (!wantsReschedule && !job.IsPeriodic)
                    pending.Remove(job.Id);
            }
            if (wantsReschedule)
                RunLater(job, job.BackoffPolicy == BackoffPolicy.Exponential ? job.InitialBackoffMillis << Math.Min(failed - 1, 20) : job.InitialBackoffMillis * failed);
            else if (job.IsPeriodic)
                RunLater(job, job.IntervalMillis);
        }

        private void RunLater(JobInfo job, long delayMillis) => handler.PostDelayed(() => Start(job), delayMillis);

        private void Start(JobInfo job)
        {
            lock (pending)
                if (!pending.TryGetValue(job.Id, out var current) || current != job)
                    return;
            var service = (JobService)Service.Running(job.Service.Class.Type, true);
            service.OnStartJob(new JobParameters(job));
        }

        #endregion
    }
}
