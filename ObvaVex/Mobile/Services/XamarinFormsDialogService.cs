/*
 * Adds a toast queue and foreground execution to the shared dialog service, and leaves the
 * platform dialogs, file pickers and ShowToast to subclasses. ShowMessageAsync appends to a static
 * list and starts ManageToasts when no pass is pending. ManageToasts shows the newest pending
 * toast, then reschedules itself after that toast's timeout until the list is empty.
 * ExecuteForeground suspends the loading service, waits while IsSleeping is true, runs the
 * operation and resumes loading afterwards.
 */
using ObvaVex.Components.Services;
using ObvaVex.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace ObvaVex.Mobile.Services
{
    public abstract class XamarinFormsDialogService : DefaultDialogService, ObvaVex.Mobile.Contracts.IMobileDialogService
    {
        /// <summary>
        /// Static, so toasts from every instance share one queue.
        /// </summary>
        private static List<Message> msgs = new List<Message>();

        private static bool toastPassPending;

        public bool IsSleeping { get; set; }

        public XamarinFormsDialogService(IDispatcherService dispatcherService, ILoadingService loadingService) :
            base(dispatcherService, loadingService)
        {
        }

        private void ManageToasts()
        {
            Message msg;
            lock (msgs)
            {
                if (msgs.Count == 0)
                {
                    toastPassPending = false;
                    return;
                }

                // Only the newest message survives: if three toasts are queued, the first two are
                // dropped and only the third is shown.
                while (msgs.Count > 1)
                    msgs.RemoveAt(0);

                msg = msgs?.FirstOrDefault();
            }

            if (msg != null)
            {
                switch (msg.Type)
                {
                    case DialogMessageType.ErrorMessage:
                        this.ShowToast(DialogMessageType.ErrorMessage, msg.Title, msg.Text, msg.TimeOutMilliseconds);
                        break;

                    case DialogMessageType.SuccessMessage:
                        this.ShowToast(DialogMessageType.SuccessMessage, msg.Title, msg.Text, msg.TimeOutMilliseconds);
                        break;

                    case DialogMessageType.InformationMessage:
                        this.ShowToast(DialogMessageType.InformationMessage, msg.Title, msg.Text, msg.TimeOutMilliseconds);
                        break;
                }

                lock (msgs)
                    msgs.Remove(msg);
            }

            // Waiting for the shown toast's own timeout keeps the next toast from replacing it
            // early; once the list is empty, the next pass returns at the first check and the loop
            // stops.
            TaskUtils.DoActionDelayed(msg?.TimeOutMilliseconds ?? 0, ManageToasts, "ManageToasts");
        }

        private class Message
        {
            public string Title { get; set; }

            public string Text { get; set; } = string.Empty;

            public DialogMessageType Type { get; set; } = DialogMessageType.InformationMessage;

            public int TimeOutMilliseconds { get; set; } = 2000;
        }

        public override void ShowMessageAsync(DialogMessageSettings settings, int timeoutMilliseconds = 2000)
        {
            switch (settings.Type)
            {
                case DialogMessageType.InformationMessage:
                case DialogMessageType.ErrorMessage:
                case DialogMessageType.SuccessMessage:

                    lock (msgs)
                    {
                        msgs.Add(new Message
                        {
                            Text = settings.Message,
                            Title = settings.Title,
                            Type = settings.Type,
                            TimeOutMilliseconds = timeoutMilliseconds
                        });

                        // When no pass is pending, a pass is started now; otherwise the message
                        // waits for the next scheduled pass.
                        if (!toastPassPending)
                        {
                            toastPassPending = true;
                            TaskUtils.DoAction(ManageToasts, "ShowMessageAsync");
                        }
                    }
                    break;

                default:
                    // Any type other than the three toast types throws, naming the type.
                    throw new NotImplementedException(settings.Type.ToString());
            }
        }

        protected void ExecuteForeground(Action operation)
        {
            try
            {
                TaskUtils.Delay(250);
                LoadingService.Suspend();
                TaskUtils.Delay(250);
                // Polls every 100 ms while IsSleeping is true, so the operation is held back for
                // as long as the flag stays set.
                while (this.IsSleeping)
                {
                    TaskUtils.Delay(100);
                }

                operation();
            }
            finally
            {
                TaskUtils.Delay(250);
                // Resume sits in finally so the loading service is resumed even when the operation
                // throws.
                LoadingService.Resume();
            }
        }

        protected T ExecuteForeground<T>(Func<T> operation)
        {
            T result = default;

            try
            {
                TaskUtils.Delay(250);
                LoadingService.Suspend();
                TaskUtils.Delay(250);
                while (this.IsSleeping)
                {
                    TaskUtils.Delay(100);
                }

                result = operation();
            }
            finally
            {
                TaskUtils.Delay(250);
                LoadingService.Resume();
            }

            return result;
        }

        /// <summary>
        /// Platform hook that ManageToasts calls for each toast, passing that message's own
        /// timeout.
        /// </summary>
        protected abstract void ShowToast(DialogMessageType messageType, string title, string message, int timeoutMillis = 2000);

        public abstract Stream BrowseFile(string title, string defaultFileName, string defaultExtension, out string fileName);

        public abstract bool SaveFile(string path);

        public abstract void ShowDialog(string title, string message, bool indeterminate, int progress, int total, bool cancellable, string progressFormatter);

        public abstract void HideDialog();

        public abstract override string RequestInput(DialogInputSettings settings);

        public abstract List<string> RequestMultipleInput(string title, EntryInputData firstEntryDayta, EntryInputData secondEntryData);

        public abstract override DialogResult ShowMessage(DialogMessageSettings settings);

        public abstract override string[] SelectInput(DialogInputSettings settings);
    }
}
