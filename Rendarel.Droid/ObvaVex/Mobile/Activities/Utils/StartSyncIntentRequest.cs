/*
 * Adds an auto-reset wait handle and a result slot to a request, so a blocked caller can wait
 * until the result handler stores ResultData and signals.
 */
using System.Threading;
using Android.Content;

namespace ObvaVex.Mobile.Activities.Utils
{
    public class StartSyncIntentRequest : StartIntentRequest
    {
        private readonly EventWaitHandle completed = new EventWaitHandle(false, EventResetMode.AutoReset);
        public EventWaitHandle Completed => this.completed;
        public Intent ResultData { get; set; }

        public StartSyncIntentRequest(Intent intent) :
            base(intent)
        {
        }
    }
}
