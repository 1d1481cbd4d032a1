/*
 * Builds the POSIX TZ string of a zone from its offset and its yearly daylight-saving rule (the
 * last, open-ended one: on Linux the others cover one year each). Zone names are written in the
 * quoted numeric form ("<+01>"), since .NET gives no abbreviations; the offsets have the POSIX
 * sign (east of UTC is negative). A transition at 2:00, the POSIX default, is written without time.
 */
using System;
using System.Linq;

namespace ObvaVex.Services
{
    /// <summary>
    /// Default <see cref="IPosixZoneService"/>
    /// </summary>
    public class DefaultPosixZoneService : IPosixZoneService
    {
        /// <inheritdoc/>
        public string GetPosixString(TimeZoneInfo zone)
        {
            var now = DateTime.UtcNow;
            var rule = zone.SupportsDaylightSavingTime
                ? zone.GetAdjustmentRules().LastOrDefault(item => item.DateEnd >= now && item.DaylightDelta != TimeSpan.Zero)
                : null;
            var standard = zone.BaseUtcOffset;
            var result = Name(standard) + Offset(standard);
            if (rule == null)
                return result;

            var daylight = standard + rule.DaylightDelta;
            result += Name(daylight);
            if (rule.DaylightDelta != TimeSpan.FromHours(1))
                result += Offset(daylight);
            return result + "," + Transition(rule.DaylightTransitionStart) + "," + Transition(rule.DaylightTransitionEnd);
        }

        private static string Name(TimeSpan offset)
        {
            var text = (offset < TimeSpan.Zero ? "-" : "+") + offset.Duration().ToString("hh");
            return "<" + (offset.Minutes != 0 ? text + offset.Duration().ToString("mm") : text) + ">";
        }

        private static string Offset(TimeSpan offset)
        {
            var posix = offset.Negate();
            var text = (posix < TimeSpan.Zero ? "-" : "") + (int)posix.Duration().TotalHours;
            return posix.Minutes != 0 ? text + ":" + posix.Duration().ToString("mm") : text;
        }

        private static string Transition(TimeZoneInfo.TransitionTime time)
        {
            var date = time.IsFixedDateRule
                ? "J" + new DateTime(2001, time.Month, time.Day).DayOfYear
                : "M" + time.Month + "." + time.Week + "." + (int)time.DayOfWeek;
            var clock = time.TimeOfDay.TimeOfDay;
            return clock == TimeSpan.FromHours(2) ? date : date + "/" + (int)clock.TotalHours + (clock.Minutes != 0 || clock.Seconds != 0 ? clock.ToString(@"\:mm") : "");
        }
    }
}
