/*
 * Conversions of values and device times: device times are seconds since 1970-01-01 UTC.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace ObvaVex
{
    public static class ConversionExtensions
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Converts a value to the type, culture-invariant (strings are parsed)
        /// </summary>
        public static T ChangeType<T>(this object value)
        {
            if (value == null)
                return default(T);
            if (value is T typed)
                return typed;
            var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (value is string text && !(type == typeof(string)))
                return (T)TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
            if (type == typeof(string))
                return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type.IsEnum)
                return (T)Enum.ToObject(type, value);
            return (T)Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Converts a time to the device's seconds since 1970 (UTC)
        /// </summary>
        public static long ToDeviceTime(this DateTime time)
        {
            return (long)(time.ToUniversalTime() - Epoch).TotalSeconds;
        }

        /// <summary>
        /// Converts the device's seconds since 1970 to a UTC time
        /// </summary>
        public static DateTime FromDeviceTime(this uint seconds)
        {
            return Epoch.AddSeconds(seconds);
        }
    }
}
