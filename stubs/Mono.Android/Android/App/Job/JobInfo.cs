/*
 * Stand-in for Mono.Android (not served by any registry here): a job to schedule.
 */
using Android.Content;

namespace Android.App.Job
{
    /// <summary>
    /// A job: which service runs it and when.
    /// </summary>
    public class JobInfo : Java.Lang.Object
    {
        #region Constructors

        private JobInfo(int id, ComponentName service)
        {
            Id = id;
            Service = service;
        }

        #endregion

        #region Properties

        public int Id { get; }

        /// <summary>
        /// The job service that runs the job.
        /// </summary>
        public ComponentName Service { get; }

        /// <summary>
        /// The wait before the job runs again after it asked to (doubled each time with an exponential policy).
        /// </summary>
        public long InitialBackoffMillis { get; private set; } = 30000;

        public BackoffPolicy BackoffPolicy { get; private set; } = BackoffPolicy.Exponential;

        /// <summary>
        /// The wait before the job may run.
        /// </summary>
        public long MinLatencyMillis { get; private set; }

        /// <summary>
        /// The wait after which the job runs even if its conditions are not met.
        /// </summary>
        public long MaxExecutionDelayMillis { get; private set; }

        public bool IsPeriodic => IntervalMillis > 0;

        /// <summary>
        /// The time between two runs of a periodic job.
        /// </summary>
        public long IntervalMillis { get; private set; }

        /// <summary>
        /// Whether the job stays scheduled after a reboot.
        /// </summary>
        public bool IsPersisted { get; private set; }

        #endregion

        #region Nested types

        /// <summary>
        /// Builds a job.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            private readonly JobInfo job;

            public Builder(int jobId, ComponentName jobService)
            {
                job = new JobInfo(jobId, jobService);
            }

            public Builder SetBackoffCriteria(long initialBackoffMillis, BackoffPolicy backoffPolicy) =>
                Set(() => (job.InitialBackoffMillis, job.BackoffPolicy) = (initialBackoffMillis, backoffPolicy));

            public Builder SetMinimumLatency(long minLatencyMillis) => Set(() => job.MinLatencyMillis = minLatencyMillis);

            public Builder SetOverrideDeadline(long maxExecutionDelayMillis) => Set(() => job.MaxExecutionDelayMillis = maxExecutionDelayMillis);

            public Builder SetPeriodic(long intervalMillis) => Set(() => job.IntervalMillis = intervalMillis);

            public Builder SetPersisted(bool isPersisted) => Set(() => job.IsPersisted = isPersisted);

            public JobInfo Build() => job;

            private Builder Set(System.Action set)
            {
                set();
                return this;
            }
        }

        #endregion
    }
}
