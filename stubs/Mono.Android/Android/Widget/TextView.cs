/*
 * Stand-in for Mono.Android (not served by any registry here): a view that shows text.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    /// <summary>
    /// Shows (and, as an <see cref="EditText"/>, edits) a text.
    /// </summary>
    public class TextView : View
    {
        #region Fields

        private string text = "";

        #endregion

        #region Constructors

        public TextView(Context context) : base(context)
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised after the text changed.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Raised when the keyboard's action key is pressed in the view.
        /// </summary>
        public event EventHandler<EditorActionEventArgs> EditorAction;

        #endregion

        #region Properties

        /// <summary>
        /// The text shown.
        /// </summary>
        public string Text
        {
            get => text;
            set
            {
                string before = text;
                text = value ?? "";
                if (text != before)
                    TextChanged?.Invoke(this, new TextChangedEventArgs(text));
            }
        }

        /// <summary>
        /// The text shown while the view is empty.
        /// </summary>
        public string Hint { get; set; }

        /// <summary>
        /// The error shown next to the view (null for none).
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        /// What the keyboard's action key does.
        /// </summary>
        public ImeAction ImeOptions { get; set; }

        /// <summary>
        /// The kind of text typed, which picks the keyboard.
        /// </summary>
        public InputTypes InputType { get; set; }

        /// <summary>
        /// Stand-in only: true when the text is kept on one line.
        /// </summary>
        public bool SingleLine { get; private set; }

        /// <summary>
        /// The colours of the text by view state.
        /// </summary>
        public ColorStateList TextColors { get; private set; }

        /// <summary>
        /// How the view moves over its text.
        /// </summary>
        public IMovementMethod MovementMethod { get; set; }

        /// <summary>
        /// The most lines the view shows.
        /// </summary>
        public int MaxLines { get; private set; } = int.MaxValue;

        /// <summary>
        /// The lines of the text (the stand-in breaks lines at new lines only).
        /// </summary>
        public int LineCount => Text.Split('\n').Length;

        /// <summary>
        /// The height of a line: that of the default 14 sp text on the stand-in's screen (1 px a dp).
        /// </summary>
        public int LineHeight => 19;

        /// <summary>
        /// The lines shown, at most <see cref="MaxLines"/>.
        /// </summary>
        protected override int ContentHeight => Math.Min(LineCount, MaxLines) * LineHeight;

        #endregion

        #region Methods

        /// <summary>
        /// Keeps the text on one line.
        /// </summary>
        public void SetSingleLine() => SingleLine = true;

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        public void SetTextColor(Graphics.Color color) => TextColors = ColorStateList.ValueOf(color);

        public void SetTextColor(ColorStateList colors) => TextColors = colors;

        /// <summary>
        /// Sets the text, keeping the view's other state (selection, scroll).
        /// </summary>
        public void SetTextKeepState(string text) => Text = text;

        /// <summary>
        /// The keyboard's action key is pressed in the view.
        /// </summary>
        internal void PressAction() => EditorAction?.Invoke(this, new EditorActionEventArgs(ImeOptions));

        #endregion

        #region Nested types

        /// <summary>
        /// The action key pressed in a text view.
        /// </summary>
        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId)
            {
                ActionId = actionId;
            }

            public ImeAction ActionId { get; }
        }

        #endregion
    }
}
