/*
 * Stand-in for Mono.Android (not served by any registry here): a time-of-day picker.
 */
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>
    /// Picks a time of day: an hour (0-23) and a minute.
    /// </summary>
    public class TimePicker : View
    {
        public TimePicker(Context context) : base(context)
        {
        }

        public int Hour { get; set; }

        public int Minute { get; set; }

        /// <summary>
        /// The hour, as the API before Android 6 gives it.
        /// </summary>
        public Java.Lang.Integer CurrentHour
        {
            get => new Java.Lang.Integer(Hour);
            set => Hour = value.IntValue();
        }

        /// <summary>
        /// The minute, as the API before Android 6 gives it.
        /// </summary>
        public Java.Lang.Integer CurrentMinute
        {
            get => new Java.Lang.Integer(Minute);
            set => Minute = value.IntValue();
        }

        /// <summary>
        /// Stand-in only: whether the picker shows 24 hours rather than AM/PM.
        /// </summary>
        public bool Is24HourView { get; private set; }

        public void SetIs24HourView(Java.Lang.Boolean is24HourView) => Is24HourView = is24HourView.BooleanValue();
    }
}
