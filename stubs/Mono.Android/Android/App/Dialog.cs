/*
 * Stand-in for Mono.Android (not served by any registry here): a window shown over an activity.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// A dialog window. The stand-in screen keeps the dialogs that are showing, for the person at
    /// the phone (<see cref="DeviceUser"/>) to read and answer.
    /// </summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        #region Fields

        private static readonly List<Dialog> showing = new List<Dialog>();
        private View contentView;

        #endregion

        #region Constructors

        public Dialog(Context context)
        {
            Context = context;
            Window = new Window(context);
        }

        #endregion

        #region Properties

        /// <summary>
        /// The context the dialog is shown in.
        /// </summary>
        public Context Context { get; }

        /// <summary>
        /// The window of the dialog.
        /// </summary>
        public Window Window { get; }

        /// <summary>
        /// True while the dialog is on the screen.
        /// </summary>
        public bool IsShowing
        {
            get { lock (showing) return showing.Contains(this); }
        }

        /// <summary>
        /// Stand-in only: the title the person reads.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Stand-in only: whether the back key closes the dialog.
        /// </summary>
        public bool Cancelable { get; private set; } = true;

        /// <summary>
        /// The view shown in the dialog's body (in its window), if any.
        /// </summary>
        protected View ContentView
        {
            get => contentView;
            set
            {
                contentView = value;
                Window.SetContentView(value);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Puts the dialog on the screen.
        /// </summary>
        public void Show()
        {
            lock (showing)
            {
                if (!showing.Contains(this))
                    showing.Add(this);
                Monitor.PulseAll(showing);
            }
        }

        /// <summary>
        /// Takes the dialog off the screen.
        /// </summary>
        public void Dismiss()
        {
            lock (showing)
                showing.Remove(this);
        }

        public void SetTitle(string title) => Title = title;

        public void SetCancelable(bool cancelable) => Cancelable = cancelable;

        /// <summary>
        /// Stand-in only: whether a touch outside the dialog closes it.
        /// </summary>
        public bool CanceledOnTouchOutside { get; private set; } = true;

        public void SetCanceledOnTouchOutside(bool cancel) => CanceledOnTouchOutside = cancel;

        /// <summary>
        /// Shows <paramref name="view"/> as the dialog's body.
        /// </summary>
        public void SetContentView(View view) => ContentView = view;

        /// <summary>
        /// The view with <paramref name="id"/> in the dialog's body, or null.
        /// </summary>
        public T FindViewById<T>(int id) where T : View => ContentView?.FindViewById<T>(id);

        /// <summary>
        /// The newest dialog on the screen that <paramref name="wanted"/> accepts, waiting up to <paramref name="timeoutMillis"/> ms for one.
        /// </summary>
        internal static Dialog WaitForShown(int timeoutMillis, Func<Dialog, bool> wanted)
        {
            lock (showing)
            {
                if (!showing.Any(wanted))
                    Monitor.Wait(showing, timeoutMillis);
                return showing.LastOrDefault(wanted);
            }
        }

        #endregion
    }
}
