/*
 * Stand-in for Mono.Android (not served by any registry here): what a job is run with.
 */
namespace Android.App.Job
{
    /// <summary>
    /// What the scheduler hands a job service when it runs a job.
    /// </summary>
    public class JobParameters : Java.Lang.Object
    {
        internal JobParameters(JobInfo job)
        {
            Job = job;
        }

        /// <summary>
        /// The id the job was scheduled with.
        /// </summary>
        public int JobId => Job.Id;

        internal JobInfo Job { get; }
    }
}
