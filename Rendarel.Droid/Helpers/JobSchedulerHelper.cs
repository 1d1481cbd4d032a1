/*
 * Extension that returns a JobInfo.Builder for the given job id, bound to the Java class of
 * JobService T in this context; constraints and scheduling are left to the caller.
 */
using Android.App.Job;
using Android.Content;
using Java.Lang;

namespace Rendarel.Droid.Helpers
{
    public static class JobSchedulerHelper
    {
        public static JobInfo.Builder CreateJobBuilderUsingJobId<T>(this Context context, int jobId) where T : JobService
        {
            var javaClass = Class.FromType(typeof(T));
            var componentName = new ComponentName(context, javaClass);
            var builder = new JobInfo.Builder(jobId, componentName);
            return builder;
        }
    }
}
