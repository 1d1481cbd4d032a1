/*
 * Stand-in for Mono.Android (not served by any registry here): a dialog with a message, a view,
 * a list of items and up to three buttons.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// A dialog built by <see cref="Builder"/>. A tap on one of its buttons or items runs the app's
    /// listener and closes the dialog.
    /// </summary>
    public class AlertDialog : Dialog
    {
        #region Fields

        private readonly Dictionary<int, Button> buttons = new Dictionary<int, Button>();
        private IDialogInterfaceOnClickListener itemsListener;

        #endregion

        #region Constructors

        protected AlertDialog(Context context) : base(context)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Stand-in only: the message the person reads.
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// Stand-in only: the items of a list dialog (empty for other dialogs).
        /// </summary>
        public IReadOnlyList<string> Items { get; private set; } = new string[0];

        #endregion

        #region Methods

        public void SetMessage(string message) => Message = message;

        /// <summary>
        /// The button <paramref name="whichButton"/> (see <see cref="DialogButtonType"/>), or null when the dialog has none.
        /// </summary>
        public Button GetButton(int whichButton) => buttons.TryGetValue(whichButton, out var button) ? button : null;

        /// <summary>
        /// A tap on item <paramref name="which"/> of the list.
        /// </summary>
        internal void ClickItem(int which)
        {
            itemsListener.OnClick(this, which);
            Dismiss();
        }

        private void AddButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (sender, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs((int)which));
                Dismiss();
            };
            buttons[(int)which] = button;
        }

        #endregion

        #region Nested types

        /// <summary>
        /// Collects what the dialog shows, then creates it.
        /// </summary>
        public class Builder : Java.Lang.Object
        {
            #region Fields

            private readonly Context context;
            private readonly List<Action<AlertDialog>> parts = new List<Action<AlertDialog>>();

            #endregion

            #region Constructors

            public Builder(Context context)
            {
                this.context = context;
            }

            #endregion

            #region Methods

            public Builder SetTitle(string title) => Add(d => d.SetTitle(title));

            public Builder SetMessage(string message) => Add(d => d.SetMessage(message));

            public Builder SetView(View view) => Add(d => d.ContentView = view);

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Add(d => d.AddButton(DialogButtonType.Positive, text, handler));

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Add(d => d.AddButton(DialogButtonType.Negative, text, handler));

            /// <summary>
            /// Shows <paramref name="items"/> as a list; a tap on one calls <paramref name="listener"/> with its index.
            /// </summary>
            public Builder SetItems(string[] items, IDialogInterfaceOnClickListener listener) => Add(d =>
            {
                d.Items = items;
                d.itemsListener = listener;
            });

            /// <summary>
            /// Creates the dialog (not yet shown).
            /// </summary>
            public AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                parts.ForEach(part => part(dialog));
                return dialog;
            }

            private Builder Add(Action<AlertDialog> part)
            {
                parts.Add(part);
                return this;
            }

            #endregion
        }

        #endregion
    }
}
