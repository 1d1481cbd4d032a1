/*
 * Base of the view models shown as dialogs: a title, a message and an icon, and two commands that
 * close the dialog with OK or Cancel. AppearDialog shows the dialog and waits until it is closed.
 */
using ObvaVex.Components.Commands;
using ObvaVex.Components.Services;
using System.Threading;
using System.Windows.Input;

namespace ObvaVex.Components.ViewModels
{
    /// <summary>
    /// Represents the view model of a dialog
    /// </summary>
    public abstract class BaseDialogViewModel : BaseNavigableViewModel
    {
        #region Fields / Attributes

        private readonly ManualResetEventSlim closed = new ManualResetEventSlim(false);
        private string title;
        private string message;
        private string image;
        private ICommand cmdConfirm;
        private ICommand cmdCancel;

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
        /// <summary>
        /// Gets or sets the path of the icon
        /// </summary>
        public string Image
        {
            get { return image; }
            set { SetProperty(ref image, value); }
        }
        /// <summary>
        /// Gets the result the dialog was closed with
        /// </summary>
        public DialogResult Result { get; private set; }
        public ICommand CmdConfirm
        {
            get { return cmdConfirm ?? (cmdConfirm = new DelegateCommand(() => Close(DialogResult.OK))); }
        }
        public ICommand CmdCancel
        {
            get { return cmdCancel ?? (cmdCancel = new DelegateCommand(() => Close(DialogResult.Cancel))); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Shows the dialog and waits until it is closed
        /// </summary>
        /// <returns>The result the dialog was closed with</returns>
        public DialogResult AppearDialog()
        {
            closed.Reset();
            Result = DialogResult.None;
            Appear();
            closed.Wait();
            return Result;
        }
        /// <summary>
        /// Closes the dialog with a result
        /// </summary>
        protected void Close(DialogResult result)
        {
            Result = result;
            Disappear();
            closed.Set();
        }

        #endregion
    }
}
