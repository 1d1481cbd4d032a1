/*
 * Stand-in for Mono.Android (not served by any registry here): a date picker.
 */
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Picks a date.
    /// </summary>
    public class DatePicker : View
    {
        private System.DateTime date = System.DateTime.Today;

        public DatePicker(Context context) : base(context)
        {
        }

        /// <summary>
        /// The date picked (its time of day is midnight).
        /// </summary>
        public System.DateTime DateTime
        {
            get => date;
            set => date = value.Date;
        }
    }
}
