/*
 * A long operation as the loading screen shows it: title, message and progress (Total <= 0 means
 * the progress is unknown). PushState saves the shown state so that a step can show its own text
 * and progress, and PopState puts the saved state back. The loading service marks the operation
 * completed when its work ends; whoever runs the work reads IsCanceled.
 */
using System.Collections.Generic;
using System.Globalization;

namespace ObvaVex.Components.Services
{
    /// <summary>
    /// Represents an operation shown by the loading screen
    /// </summary>
    public class LoadingOperation : DisposableEntity
    {
        #region Fields / Attributes

        private readonly Stack<object[]> states = new Stack<object[]>();
        private string title;
        private string message;
        private bool indeterminate;
        private bool cancelable;
        private double progress;
        private double total;
        private string progressFormat;
        private bool isCanceled;
        private bool isCompleted;

        #endregion

        #region Getter / Setters

        public string Title
        {
            get { return title; }
            set { SetProperty(ref title, value); }
        }
        public string Message
        {
            get { return message; }
            set { SetProperty(ref message, value); }
        }
        public bool Indeterminate
        {
            get { return indeterminate; }
            set { SetProperty(ref indeterminate, value); }
        }
        public bool Cancelable
        {
            get { return cancelable; }
            set { SetProperty(ref cancelable, value); }
        }
        public double Progress
        {
            get { return progress; }
            set { if (SetProperty(ref progress, value)) OnPropertyChanged(nameof(FormattedProgress)); }
        }
        public double Total
        {
            get { return total; }
            set { if (SetProperty(ref total, value)) OnPropertyChanged(nameof(FormattedProgress)); }
        }
        /// <summary>
        /// Gets or sets the format of the progress text ({0} progress, {1} total)
        /// </summary>
        public string ProgressFormat
        {
            get { return progressFormat; }
            set { if (SetProperty(ref progressFormat, value)) OnPropertyChanged(nameof(FormattedProgress)); }
        }
        /// <summary>
        /// Gets the progress text, or null without a format
        /// </summary>
        public string FormattedProgress
        {
            get { return progressFormat == null ? null : string.Format(CultureInfo.InvariantCulture, progressFormat, progress, total); }
        }
        /// <summary>
        /// Gets or sets the milliseconds to wait before the operation is shown
        /// </summary>
        public int Delay { get; set; }
        public bool IsCanceled
        {
            get { return isCanceled; }
            set { SetProperty(ref isCanceled, value); }
        }
        public bool IsCompleted
        {
            get { return isCompleted; }
            set { SetProperty(ref isCompleted, value); }
        }

        #endregion

        #region Constructors

        public LoadingOperation(string message = null, string title = null, int delay = 0, int totalValue = 0)
        {
            this.message = message;
            this.title = title;
            Delay = delay;
            total = totalValue;
            indeterminate = totalValue <= 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the progress; an unknown total (0 or less) makes the progress indeterminate
        /// </summary>
        public void UpdateProgress(double progress, double total)
        {
            Total = total;
            Progress = progress;
            Indeterminate = total <= 0;
        }
        /// <summary>
        /// Saves the shown state and starts a step with its own texts and progress
        /// </summary>
        public void PushState(string title = null, string message = null, string format = null)
        {
            lock (states)
                states.Push(new object[] { Title, Message, Progress, Total, ProgressFormat, Indeterminate });
            if (title != null)
                Title = title;
            if (message != null)
                Message = message;
            ProgressFormat = format;
            UpdateProgress(0, 0);
        }
        /// <summary>
        /// Puts back the state saved by the last PushState
        /// </summary>
        public void PopState()
        {
            object[] state;
            lock (states)
            {
                if (states.Count == 0)
                    return;
                state = states.Pop();
            }
            Title = (string)state[0];
            Message = (string)state[1];
            Progress = (double)state[2];
            Total = (double)state[3];
            ProgressFormat = (string)state[4];
            Indeterminate = (bool)state[5];
        }

        #endregion
    }
}
