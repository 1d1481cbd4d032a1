/*
 * Pairs an intent with the callback to run when its started activity returns, rejecting a null
 * callback; the request code comes from the base class.
 */
using System;
using Android.App;
using Android.Content;

namespace ObvaVex.Mobile.Activities.Utils
{
    public class StartAsyncIntentRequest : StartIntentRequest
    {
        private readonly Action<Result, Intent> actionOnCompleted;
        public Action<Result, Intent> ActionOnCompleted => this.actionOnCompleted;

        public StartAsyncIntentRequest(Intent intent, Action<Result, Intent> actionOnCompleted) :
            base(intent)
        {
            if (actionOnCompleted == null)
            {
                throw new ArgumentNullException(nameof(actionOnCompleted));
            }

            this.actionOnCompleted = actionOnCompleted;
        }
    }
}
