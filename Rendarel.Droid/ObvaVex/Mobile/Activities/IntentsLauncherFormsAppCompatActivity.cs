/*
 * Launches activities for a result in one of two ways: blocking the calling thread until the
 * result arrives, or calling a delegate back when it does. Each request is stored under its
 * request code in one of two dictionaries, and OnActivityResult looks the code up there. It then
 * removes the entry and either signals the waiting thread or invokes the callback. Only the
 * blocking dictionary is locked, since its caller waits on another thread while the result
 * arrives.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using ObvaVex.Mobile.Activities.Utils;
using ObvaVex.Mobile.Contracts;
using Xamarin.Forms.Platform.Android;

namespace ObvaVex.Mobile.Activities
{
    public abstract class IntentsLauncherFormsAppCompatActivity : FormsAppCompatActivity, IIntentsLauncher
    {
        private readonly Dictionary<int, StartSyncIntentRequest> syncActivityRequests = new Dictionary<int, StartSyncIntentRequest>();
        private readonly Dictionary<int, StartAsyncIntentRequest> asyncActivityRequests = new Dictionary<int, StartAsyncIntentRequest>();

        public Intent StartActivityWaitForResult(Intent intent)
        {
            var request = new StartSyncIntentRequest(intent);

            lock (this.syncActivityRequests)
            {
                // Dictionary.Add throws if a pending request already uses this code, for example
                // when an intent is started again before its first result arrives.
                this.syncActivityRequests.Add(request.RequestCode, request);
            }
            // The request is registered before the activity starts, so the result handler can
            // always find it.
            this.StartActivityForResult(intent, request.RequestCode);
            // Waits until OnActivityResult signals; this call must not run on the thread that
            // delivers activity results, or the signal never comes.
            request.Completed.WaitOne();

            return request.ResultData;
        }

        public void StartAsyncActivity(Intent intent, Action<Result, Intent> actionOnCompleted)
        {
            var request = new StartAsyncIntentRequest(intent, actionOnCompleted);

            this.asyncActivityRequests.Add(request.RequestCode, request);
            this.StartActivityForResult(intent, request.RequestCode);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            StartSyncIntentRequest syncRequest;
            bool isSyncRequest;
            // Lookup and removal happen under one lock, so each request code is consumed once.
            lock (this.syncActivityRequests)
            {
                isSyncRequest = this.syncActivityRequests.TryGetValue(requestCode, out syncRequest);
                if (isSyncRequest)
                {
                    this.syncActivityRequests.Remove(requestCode);
                }
            }

            if (isSyncRequest)
            {
                // Only an Ok result keeps its data, so a canceled activity makes
                // StartActivityWaitForResult return null.
                if (resultCode == Result.Ok)
                {
                    syncRequest.ResultData = data;
                }
                syncRequest.Completed.Set();
            }
            else if (this.asyncActivityRequests.TryGetValue(requestCode, out StartAsyncIntentRequest asyncRequest))
            {
                this.asyncActivityRequests.Remove(requestCode);
                // The entry is removed before the callback runs, so a callback that starts a new
                // request with the same code does not collide.
                asyncRequest.ActionOnCompleted.Invoke(resultCode, data);
            }
        }
    }
}
