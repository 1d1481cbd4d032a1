/*
 * Stand-in for Mono.Android (not served by any registry here): a dialog with a progress bar.
 */
using Android.Content;

namespace Android.App
{
    /// <summary>
    /// A dialog that shows how far an operation is: a bar of <see cref="Progress"/> out of <see cref="Max"/>, or a spinner when indeterminate.
    /// </summary>
    public class ProgressDialog : AlertDialog
    {
        #region Constructors

        public ProgressDialog(Context context) : base(context)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// True when the end of the operation is not known.
        /// </summary>
        public bool Indeterminate { get; set; }

        /// <summary>
        /// The value of a full bar.
        /// </summary>
        public int Max { get; set; } = 100;

        /// <summary>
        /// The value shown.
        /// </summary>
        public int Progress { get; private set; }

        /// <summary>
        /// Stand-in only: the style of the bar.
        /// </summary>
        public ProgressDialogStyle Style { get; private set; }

        /// <summary>
        /// Stand-in only: the format of the "progress/max" text (null hides it).
        /// </summary>
        public string NumberFormat { get; private set; }

        /// <summary>
        /// Stand-in only: the format of the percentage (null hides it).
        /// </summary>
        public Java.Text.NumberFormat PercentFormat { get; private set; }

        #endregion

        #region Methods

        public void SetProgressStyle(ProgressDialogStyle style) => Style = style;

        public void SetProgressNumberFormat(string format) => NumberFormat = format;

        public void SetProgressPercentFormat(Java.Text.NumberFormat format) => PercentFormat = format;

        /// <summary>
        /// Moves the bar by <paramref name="diff"/>.
        /// </summary>
        public void IncrementProgressBy(int diff) => Progress += diff;

        #endregion
    }
}
