// Stand-in for the maker's MTCommon library: date and time helpers.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace MTCommon.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// The smallest date, marked as UTC; used as "no date".
        /// </summary>
        public static readonly DateTime MinValueUTC = DateTime.SpecifyKind(DateTime.MinValue, DateTimeKind.Utc);

        /// <summary>
        /// The time in UTC, as the 64-bit value stored in the database.
        /// </summary>
        public static long ToUTCBinary(this DateTime time)
        {
            return time.ToUniversalTime().ToBinary();
        }

        /// <summary>
        /// Reads a value written by <see cref="ToUTCBinary"/> back as local time.
        /// </summary>
        public static DateTime FromUTCBinary(this long value)
        {
            return DateTime.FromBinary(value).ToLocalTime();
        }

        public static DateTime TruncateMilliseconds(this DateTime time)
        {
            return new DateTime(time.Ticks - time.Ticks % TimeSpan.TicksPerSecond, time.Kind);
        }

        /// <summary>
        /// Whole calendar months from <paramref name="earlier"/> to <paramref name="time"/>.
        /// </summary>
        public static int MonthDiff(this DateTime time, DateTime earlier)
        {
            return (time.Year - earlier.Year) * 12 + time.Month - earlier.Month;
        }

        /// <summary>
        /// Whether a whole multiple of <paramref name="days"/> days lies between the two dates.
        /// </summary>
        public static bool IsMultipleOfDays(this DateTime time, DateTime first, int days)
        {
            return ((int)(time.Date - first.Date).TotalDays).Mod(days) == 0;
        }

        /// <summary>
        /// Midnight of the first day of the week holding <paramref name="time"/>, by the current culture.
        /// </summary>
        public static DateTime StartOfWeek(this DateTime time)
        {
            int offset = ((int)time.DayOfWeek - (int)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek).Mod(7);
            return time.Date.AddDays(-offset);
        }

        public static bool IsDuringThisWeek(this DateTime time)
        {
            DateTime start = DateTime.Now.StartOfWeek();
            return time >= start && time < start.AddDays(7);
        }

        public static bool IsDuringLastWeek(this DateTime time)
        {
            DateTime start = DateTime.Now.StartOfWeek().AddDays(-7);
            return time >= start && time < start.AddDays(7);
        }

        /// <summary>
        /// Which occurrence of its weekday the date is within its month (1 for the first Monday, ...).
        /// </summary>
        public static int DayOfMonth(this DateTime time)
        {
            return (time.Day - 1) / 7 + 1;
        }

        /// <summary>
        /// How many times the date's weekday occurs in its month (4 or 5).
        /// </summary>
        public static int TotalDaysInMonth(this DateTime time)
        {
            int firstOccurrence = (time.Day - 1) % 7 + 1;
            return (DateTime.DaysInMonth(time.Year, time.Month) - firstOccurrence) / 7 + 1;
        }

        /// <summary>
        /// The span in words, e.g. "2 hours, 5 minutes".
        /// </summary>
        public static string HumanReadableFormat(this TimeSpan span)
        {
            var parts = new List<string>();
            AddPart(parts, span.Days, "day");
            AddPart(parts, span.Hours, "hour");
            AddPart(parts, span.Minutes, "minute");
            AddPart(parts, span.Seconds, "second");
            return parts.Count == 0 ? "0 seconds" : string.Join(", ", parts);
        }

        private static void AddPart(List<string> parts, int count, string unit)
        {
            if (count != 0)
                parts.Add(count + " " + unit + (Math.Abs(count) == 1 ? string.Empty : "s"));
        }
    }
}
